/*
 * Places pooled effect objects in the gameplay scene. Each public method asks GameObjectPoolMgr
 * for an object by prefab name, parents it to GameplayMgr's trsRootEntity and moves it to a
 * position. The line skill also rotates the ray and calls its Release.
 */
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    public class EffectControl : TMonoSingleton<EffectControl>
    {
        public void PlayBombEffect(Vector3 pos, string name)
        {
            PlaceEffect(name, pos);
        }

        public void PlayLineSkill(Vector3 pos, Vector3 rotation)
        {
            GameObject ray = PlaceEffect("RaySkill", pos);
            ray.transform.eulerAngles = rotation;
            ray.GetComponent<RaySkill>().Release();
        }

        public void PlayScreenSkill()
        {
            Vector3 pos = TMonoSingleton<GameCamMgr>.S.gameplayCamera.transform.position;
            // Z is zeroed so the screen effect sits on the gameplay plane rather than at the
            // camera's depth.
            pos.z = 0;
            PlaceEffect("ScreenSkill", pos);
        }

        private GameObject PlaceEffect(string name, Vector3 pos)
        {
            GameObject effect = TMonoSingleton<GameObjectPoolMgr>.S.Allocate(name);
            effect.transform.SetParent(TMonoSingleton<GameplayMgr>.S.trsRootEntity);
            effect.transform.position = pos;
            return effect;
        }
    }
}
