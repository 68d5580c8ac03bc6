/*
 * Returns its GameObject to the GameObjectPoolMgr pool a set delay after it is enabled, using a
 * timer posted on the Ixberex Timer singleton. Enabling starts the timer, disabling cancels it,
 * and setting delayTime cancels any pending timer and posts a new one with the new delay. m_Timer
 * holds the pending timer id, or -1 when none is pending.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// 自动回收的对象
    /// </summary>
    public class  AutoRecycleGameObject : MonoBehaviour
    {
        [SerializeField]
        private float     m_DelayTime = 1.0f;

        public float delayTime
        {
            get
            {
                return m_DelayTime;
            }
            set
            {
                m_DelayTime = value;
                StartTimer();
            }
        }

        /// <summary>
        /// Id of the posted timer. -1 means no timer is pending, and only ids above zero are
        /// treated as live and cancelled.
        /// </summary>
        private int m_Timer = -1;

        void OnEnable()
        {
            StartTimer();
        }

        void StartTimer()
        {
            if ( m_Timer > 0 )
            {
                CancelTimer();
            }

            // Any previous timer is cancelled first, so each object has at most one recycle
            // pending.
            m_Timer = Ixberex.TMonoSingleton<Ixberex.Timer>.S.Post2Scale( OnTimerTick , m_DelayTime );
        } 

        void OnTimerTick( int tick )
        {
            // Clears the stored id before recycling, so a later OnDisable or StartTimer finds no
            // stale id to cancel.
            CancelTimer();
            TMonoSingleton<GameObjectPoolMgr>.S.Recycle( gameObject );
        }

        void OnDisable()
        {
            CancelTimer();
        }

        void CancelTimer()
        {
            // Does nothing while the application is quitting, and m_Timer keeps its value.
            if ( MonoSingleton.isApplicationQuit)
                return;
            
            if (m_Timer > 0)
            {
                Ixberex.TMonoSingleton<Ixberex.Timer>.S.Cancel( m_Timer );
                m_Timer = -1;
            }
        }
    }
}
