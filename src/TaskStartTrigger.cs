/*
 * Trigger tied to the task-added event. SetParam parses the first parameter as an int task id and
 * throws if it is missing or not numeric. Start stores the listener and registers. Because isReady
 * is always false, each event invokes the listener with false and keeps it. Stop clears the
 * listener and unregisters.
 */
using System;
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
    public class TaskStartTrigger : ITrigger
    {
        private int m_NeedTaskId;
        protected Action<bool, ITrigger> m_Listener;

        public bool isReady
        {
            get
            {
                return false;

            }
        }

        public void SetParam(object[] param)
        {
            m_NeedTaskId = int.Parse(param[0].ToString());
        }

        public void Start(Action<bool, ITrigger> l)
        {
            m_Listener = l;
            TSingleton<EventSystem>.S.Register(EventID.OnTaskAdd, OnEventListener);
        }

        public void Stop()
        {
            m_Listener = null;
            TSingleton<EventSystem>.S.UnRegister(EventID.OnTaskAdd, OnEventListener);
        }

        private void OnEventListener(int key, params object[] args)
        {
            if (m_Listener == null)
            {
                return;
            }
            if (isReady)
            {
                m_Listener.Invoke(true, this);
                m_Listener = null;
            }
            else
            {
                m_Listener.Invoke(false, this);
            }
        }
    }
}
