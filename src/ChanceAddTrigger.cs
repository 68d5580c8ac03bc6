/*
 * Trigger that reports ready on the first wheel-chance-changed event after Start. Start stores the
 * listener and registers the handler. Because isReady is always true, that first event invokes the
 * listener with true and drops it. Later events are ignored until Start is called again. Stop
 * clears the listener and unregisters. SetParam takes nothing.
 */
using System;
using UnityEngine;
using Ixberex;
using SydaTia.Game;

namespace SydaTia.Game
{
    /// <summary>
    /// 当轮盘次数增加时触发
    /// </summary>
    public class ChanceAddTrigger : ITrigger
    {
        private int m_NeedTaskId;
        protected Action<bool, ITrigger> m_Listener;

        public bool isReady
        {
            get
            {
                return true;
            }
        }

        public void SetParam(object[] param)
        {
            
        }

        public void Start(Action<bool, ITrigger> l)
        {
            m_Listener = l;
            TSingleton<EventSystem>.S.Register(EventID.WheelChanceChanged, OnEventListener);
        }

        public void Stop()
        {
            m_Listener = null;
            TSingleton<EventSystem>.S.UnRegister(EventID.WheelChanceChanged, OnEventListener);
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
