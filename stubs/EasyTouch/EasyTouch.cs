// Stand-in for HedgehogTeam EasyTouch: the host touches the screen with EasyTouch.Touch.
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class EasyTouch
    {
        public delegate void TouchStartHandler(Gesture gesture);

        public static event TouchStartHandler On_TouchStart = delegate { };

        public static void Touch(Vector2 position, bool overUI = false)
        {
            On_TouchStart(new Gesture { position = position, isOverGui = overUI });
        }
    }

    public class Gesture
    {
        public Vector2 position;
        public bool isOverGui;

        /// <summary>
        /// Returns the host's flag; real EasyTouch checks the UI under the touch.
        /// </summary>
        public bool IsOverUIElement() => isOverGui;

        public Vector3 GetTouchToWorldPoint(float z)
        {
            return Camera.main.ScreenToWorldPoint(new Vector3(position.x, position.y, z));
        }
    }
}
