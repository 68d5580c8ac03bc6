/*
 * Guide step that completes on the next screen touch anywhere. OnStart subscribes to EasyTouch
 * touch starts and OnFinish unsubscribes, so touches after the step ends are ignored.
 */
using UnityEngine;
using Ixberex;
using HedgehogTeam.EasyTouch;
namespace SydaTia.Game
{
    ///随便点一下屏幕
    public class ScreenTouchCommand : AbstractGuideCommand
    {
        public override void SetParam(object[] pv)
        {
        }

        protected override void OnStart()
        {
            EasyTouch.On_TouchStart += OnTouchStart;
        }

        protected override void OnFinish(bool forceClean)
        {
            EasyTouch.On_TouchStart -= OnTouchStart;
        }

        private void OnTouchStart(Gesture ges)
        {
            FinishStep();

        }
    }
}
