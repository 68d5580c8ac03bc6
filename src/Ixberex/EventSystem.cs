/*
 * Dispatches events by integer key. Enum or numeric keys pass through Convert.ToInt32, handlers
 * are stored per key, and Send calls each handler with the key and the parameters.
 */
using System;
using System.Collections.Generic;

namespace Ixberex
{
    public delegate void Run(int key, params object[] param);

    public class EventSystem : TSingleton<EventSystem>
    {
        private Dictionary<int, List<Run>> m_Handlers = new Dictionary<int, List<Run>>();

        public void Register<T>(T key, Run fun)
        {
            int id = Convert.ToInt32(key);
            if (!m_Handlers.TryGetValue(id, out List<Run> handlers))
            {
                handlers = new List<Run>();
                m_Handlers[id] = handlers;
            }
            // The same delegate registered twice is kept once; delegate equality compares target
            // and method.
            if (!handlers.Contains(fun))
            {
                handlers.Add(fun);
            }
        }

        public void UnRegister<T>(T key, Run fun)
        {
            if (m_Handlers.TryGetValue(Convert.ToInt32(key), out List<Run> handlers))
            {
                handlers.Remove(fun);
            }
        }

        public void Send<T>(T key, params object[] param)
        {
            int id = Convert.ToInt32(key);
            if (m_Handlers.TryGetValue(id, out List<Run> handlers))
            {
                // Dispatch iterates a snapshot, so handlers can register or unregister during
                // Send. A handler removed mid-send still runs in that send.
                foreach (Run handler in handlers.ToArray())
                {
                    handler(id, param);
                }
            }
        }
    }
}
