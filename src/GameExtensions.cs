/*
 * Small helpers for signed angles, conversion between the UI and scene cameras, and creating
 * objects from type names.
 */
using System;
using System.Linq;
using UnityEngine;

namespace SydaTia.Game
{
    public static class GameExtensions
    {
        public static float AngleSigned(this Vector3 from, Vector3 to, Vector3 axis)
        {
            // Gives degrees in the range -180 to 180, with the sign taken from the axis. From
            // (1,0,0) to (0,1,0) about +z, the cross product is z with dot 1 and the dot product
            // is 0, so atan2(1,0) gives +90.
            return Mathf.Atan2(Vector3.Dot(axis, Vector3.Cross(from, to)), Vector3.Dot(from, to)) * Mathf.Rad2Deg;
        }

        public static Vector3 UIPosToScenePos(Camera scene, Camera ui, Vector3 uiPos)
        {
            // Goes from UI world to screen to scene world, then flattens z.
            Vector3 pos = scene.ScreenToWorldPoint(ui.WorldToScreenPoint(uiPos));
            pos.z = 0;
            return pos;
        }

        public static void ScreenPosition2UIPosition(Camera scene, Camera ui, Vector2 screenPos, Transform target)
        {
            Vector3 pos = ui.ScreenToWorldPoint(screenPos);
            pos.z = target.position.z;
            target.position = pos;
        }

        public static T CreateHandler<T>(this string className) where T : class
        {
            // Without an assembly-qualified name, Type.GetType searches only the calling assembly
            // and the core library, so the fallback scans every loaded assembly. First throws if
            // no assembly has the type, and "as" yields null when the type is not a T.
            Type type = Type.GetType(className) ?? AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).First(t => t != null);
            return Activator.CreateInstance(type) as T;
        }
    }
}
