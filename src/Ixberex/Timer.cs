/*
 * Runs delayed and repeating callbacks from Update using Time.deltaTime. Post2Scale returns an id
 * for Cancel. Each timer fires every delay seconds, passes its fire count, and is removed once
 * that count reaches repeatCount.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
    public class Timer : TMonoSingleton<Timer>
    {
        private class TimerItem
        {
            public int id;
            public Action<int> callback;
            public float delay;
            public int repeatCount;
            public int count;
            public float elapsed;
        }

        private List<TimerItem> m_Items = new List<TimerItem>();
        private int m_NextId = 1;

        public int Post2Scale(Action<int> callback, float delay, int repeatCount = 1)
        {
            m_Items.Add(new TimerItem { id = m_NextId, callback = callback, delay = delay, repeatCount = repeatCount });
            return m_NextId++;
        }

        public void Cancel(int id)
        {
            m_Items.RemoveAll(item => item.id == id);
        }

        private void Update()
        {
            foreach (TimerItem item in m_Items.ToArray())
            {
                item.elapsed += Time.deltaTime;
                // A long frame can fire a timer several times: with delay 0.5, a 1.2-second frame
                // fires twice and carries 0.2. The Contains check stops firing once the item is
                // removed or cancelled.
                while (item.elapsed >= item.delay && m_Items.Contains(item))
                {
                    item.elapsed -= item.delay;
                    item.count++;
                    // The item is removed before its last callback runs. A repeatCount of 0 or
                    // less never matches, since count starts at 1, so that timer repeats until it
                    // is cancelled.
                    if (item.count == item.repeatCount)
                    {
                        m_Items.Remove(item);
                    }
                    item.callback(item.count);
                }
            }
        }
    }
}
