/*
 * Provides lazy singletons. TSingleton<T> creates a plain instance on first access to S and calls
 * OnSingletonInit then. TMonoSingleton<T> looks for an existing T component in the scene, or adds
 * one to a new GameObject named after the type. It calls OnSingletonInit on the first S access for
 * that instance, tracked by a per-instance flag. MonoSingleton records application quit in one
 * shared static flag, and AbstractModule forwards Awake to OnComAwake.
 */
using UnityEngine;

namespace Ixberex
{
    public abstract class TSingleton<T> where T : TSingleton<T>, new()
    {
        private static T m_Instance;

        public static T S
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new T();
                    m_Instance.OnSingletonInit();
                }
                return m_Instance;
            }
        }

        public virtual void OnSingletonInit()
        {
        }
    }

    public abstract class MonoSingleton : MonoBehaviour
    {
        public static bool isApplicationQuit;

        private void OnApplicationQuit()
        {
            isApplicationQuit = true;
        }
    }

    public abstract class TMonoSingleton<T> : MonoSingleton where T : TMonoSingleton<T>
    {
        private static T m_Instance;
        private bool m_Inited;

        public static T S
        {
            get
            {
                // Unity's null check also treats a destroyed component as null, so a replacement
                // is then found or created.
                if (m_Instance == null)
                {
                    m_Instance = FindObjectOfType<T>();
                    if (m_Instance == null)
                    {
                        m_Instance = new GameObject(typeof(T).Name).AddComponent<T>();
                    }
                }
                // Initialisation happens on access to S, not in Awake. A component added directly,
                // as GameplayMgr is by the player, gets OnSingletonInit only when S is first read.
                if (!m_Instance.m_Inited)
                {
                    m_Instance.m_Inited = true;
                    m_Instance.OnSingletonInit();
                }
                return m_Instance;
            }
        }

        public virtual void OnSingletonInit()
        {
        }
    }

    public abstract class AbstractModule : MonoBehaviour
    {
        private void Awake()
        {
            OnComAwake();
        }

        protected virtual void OnComAwake()
        {
        }
    }
}
