/*
 * Guide step that shows a guide line and waits for a matching word. SetParam reads a flag and the
 * string sent along with the show event. OnStart sends show and registers for AddWord. When an
 * AddWord event's first argument, as text, equals that string, the line is hidden, the handler
 * unregistered and the step finished.
 */
using System;
using UnityEngine;
using Ixberex;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class ShowGuideLineCommand : AbstractGuideCommand
    {
        private string m_Params;

        private bool m_NeedClose = true;

        public override void SetParam(object[] pv)
        {
            // pv must be non-null. An empty array keeps the defaults: the flag stays true and no
            // string is set.
            if (pv.Length == 0)
            {
                Log.w("ShowGuideLineCommand Init With Invalid Param.");
                return;
            }
            try
            {
                m_NeedClose = Helper.String2Bool(pv[0].ToString());
                if (pv.Length > 1)
                {
                    m_Params = pv[1].ToString();
                }
            }
            catch (Exception e)
            {
                Log.e(e);
            }
        }

        protected override void OnStart()
        {
            TSingleton<EventSystem>.S.Send(EventID.ShowGuideLine, true, m_Params);
            TSingleton<EventSystem>.S.Register(EventID.AddWord, OnFinishStep);
        }

        protected override void OnFinish(bool forceClean)
        {
            // A step finished or cleaned before the word arrives still hides the line and stops
            // waiting for it.
            TSingleton<EventSystem>.S.UnRegister(EventID.AddWord, OnFinishStep);
            TSingleton<EventSystem>.S.Send(EventID.ShowGuideLine, false);
        }

        private void OnFinishStep(int key, params object[] para)
        {
            // Events with no arguments or with another word are ignored, and the step keeps
            // waiting.
            if (para != null && para.Length > 0 && para[0].ToString() == m_Params)
            {
                TSingleton<EventSystem>.S.Send(EventID.ShowGuideLine, false);
                TSingleton<EventSystem>.S.UnRegister(EventID.AddWord, OnFinishStep);
                FinishStep();
            }
        }
    }
}
