/*
 * Trigger that becomes ready when the unlock-picture-button event arrives after Start. Start
 * resets the ready flag and registers the handler. The first event sets the flag, reports true
 * once and clears the listener, so repeats do nothing. Stop unregisters and drops the listener but
 * leaves the flag as it was.
 */
using System;
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
    public class CheckBtnEnableTrigger : ITrigger
    {
        private Action<bool, ITrigger> m_Listener;
        private bool m_IsBtnEnable;

        public CheckBtnEnableTrigger()
        {
        }

        public bool isReady
        {
            get { return m_IsBtnEnable; }
        }

        public void SetParam(object[] param)
        {
        }

        public void Start(Action<bool, ITrigger> l)
        {
            m_Listener = l;
            m_IsBtnEnable = false;
            TSingleton<EventSystem>.S.Register(EventID.UnLockPicBtn, OnTriggerStart);
        }

        public void Stop()
        {
            TSingleton<EventSystem>.S.UnRegister(EventID.UnLockPicBtn, OnTriggerStart);
            m_Listener = null;
        }

        private void OnTriggerStart(int key, params object[] param)
        {
            if (m_Listener == null)
            {
                return;
            }
            m_IsBtnEnable = true;
            m_Listener.Invoke(true, this);
            m_Listener = null;
        }
    }
}
