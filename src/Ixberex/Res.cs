/*
 * Loads Unity Resources by path and caches each result per loader. Names queued with Add2Load are
 * loaded together by the parameterless LoadSync, which then clears the queue and calls the
 * listener given to Allocate. ResHolder owns one shared loader, which panels, sounds, sprites and
 * pooled prefabs load through.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Ixberex
{
    public class ResLoader
    {
        private Dictionary<string, Object> m_Cache = new Dictionary<string, Object>();
        private List<string> m_WaitLoad = new List<string>();
        private Action m_Listener;

        public static ResLoader Allocate(string name, Action listener)
        {
            return new ResLoader { m_Listener = listener };
        }

        public void Add2Load(string name)
        {
            m_WaitLoad.Add(name);
        }

        public void LoadSync()
        {
            foreach (string name in m_WaitLoad)
            {
                LoadSync(name);
            }
            m_WaitLoad.Clear();
            m_Listener?.Invoke();
        }

        public Object LoadSync(string name)
        {
            if (!m_Cache.TryGetValue(name, out Object res))
            {
                res = Resources.Load(name);
                // Resources.Load returns null for a missing path, and that null is cached too, so
                // later calls return null without trying again.
                m_Cache[name] = res;
            }
            return res;
        }
    }

    public class ResHolder : TSingleton<ResHolder>
    {
        public ResLoader loader { get; } = ResLoader.Allocate("ResHolder", null);

        public void AddRes(string name)
        {
            loader.Add2Load(name);
        }
    }
}
