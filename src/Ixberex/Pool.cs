/*
 * Reuses GameObjects by prefab name. Allocate pops the last cached instance, unparents it and
 * activates it; if none is cached, it instantiates the prefab loaded through ResHolder and records
 * which prefab it came from. Recycle deactivates the object, lets each PoolObjectComponent in it
 * reset, parents it under the pool's own object and caches it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
    public class PoolObjectComponent : MonoBehaviour
    {
        public virtual void OnReset2Cache()
        {
        }
    }

    public class GameObjectPoolMgr : TMonoSingleton<GameObjectPoolMgr>
    {
        private Dictionary<string, List<GameObject>> m_Cache = new Dictionary<string, List<GameObject>>();
        private Dictionary<GameObject, string> m_PrefabNames = new Dictionary<GameObject, string>();

        public GameObject Allocate(string prefabName)
        {
            if (m_Cache.TryGetValue(prefabName, out List<GameObject> cache) && cache.Count > 0)
            {
                // The cache is last-in first-out, so the most recently recycled instance is reused
                // first.
                GameObject reused = cache[cache.Count - 1];
                cache.RemoveAt(cache.Count - 1);
                reused.transform.SetParent(null);
                reused.SetActive(true);
                return reused;
            }
            GameObject obj = Instantiate(TSingleton<ResHolder>.S.loader.LoadSync(prefabName) as GameObject);
            m_PrefabNames[obj] = prefabName;
            return obj;
        }

        public void Recycle(GameObject obj)
        {
            // Only objects created by Allocate are in this map; any other object throws
            // KeyNotFoundException.
            string prefabName = m_PrefabNames[obj];
            if (!m_Cache.TryGetValue(prefabName, out List<GameObject> cache))
            {
                cache = new List<GameObject>();
                m_Cache[prefabName] = cache;
            }
            // Recycling an object that is already cached does nothing, so it is never handed out
            // twice.
            if (cache.Contains(obj))
            {
                return;
            }
            obj.SetActive(false);
            // Passing true also reaches components on inactive children.
            foreach (PoolObjectComponent component in obj.GetComponentsInChildren<PoolObjectComponent>(true))
            {
                component.OnReset2Cache();
            }
            obj.transform.SetParent(transform);
            cache.Add(obj);
        }
    }
}
