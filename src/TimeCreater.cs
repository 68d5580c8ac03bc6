/*
 * Countdown that calls the overridable Create each time it expires and then rearms itself. Init
 * sets the base time and arms the first countdown. Callers must drive it with Tick, passing
 * elapsed time.
 */
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    //这是一个根据时间产生些什么的基类
    public class TimeCreater
    {
        private float m_BaseTime;

        private float m_CalcTimer;

        private bool isInit;

        public TimeCreater(float time)
        {
            Init(time);
        }
        public void Init(float time)
        {
            m_BaseTime = time;
            Reset();
            isInit = true;
        }

        //该方法驱动计时器更新
        public void Tick(float dt)
        {
            if(!isInit)
            {
                return;
            }
            if(m_CalcTimer > 0)
            {
                m_CalcTimer -= dt;
                if(m_CalcTimer <= 0)
                {
                    Reset();
                    Create();
                }
            }
        }

        public void Reset()
        {
            // Bounds are base ±5%, e.g. base 10 gives 9.5 to 10.5. A base of zero or less leaves
            // the timer unarmed, so Tick never calls Create.
            m_CalcTimer = m_BaseTime + RandomHelper.Range(- m_BaseTime * 0.05f, m_BaseTime * 0.05f);
        }

        public void ResetCreateTime(float time)
        {
            // Only the base changes. The running countdown keeps its value until the next Reset.
            m_BaseTime = time;
        }
        

        public void Alloe()
        {
            // The next Create comes after 0.1 s of ticks, and this also rearms a stopped timer.
            m_CalcTimer = 0.1f;
        }

        public virtual void Create()
        {

        }
    }
}
