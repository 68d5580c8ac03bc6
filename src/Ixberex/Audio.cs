/*
 * Plays a named clip through one AudioSource added at singleton init. Each call replaces the clip
 * of the previous one, and a clip that is not found logs a warning and plays nothing.
 */
using System;
using UnityEngine;

namespace Ixberex
{
    public class AudioMgr : TMonoSingleton<AudioMgr>
    {
        private AudioSource m_Source;

        public override void OnSingletonInit()
        {
            m_Source = gameObject.AddComponent<AudioSource>();
        }

        public void PlaySound(string name, bool loop = false, Action<int> callBack = null, int customEventID = -1)
        {
            // Clips come through the shared ResHolder loader, so repeat plays reuse the cached
            // asset.
            AudioClip clip = TSingleton<ResHolder>.S.loader.LoadSync(name) as AudioClip;
            if (clip == null)
            {
                Log.w("Sound not found: " + name);
                return;
            }
            m_Source.clip = clip;
            m_Source.loop = loop;
            m_Source.Play();
        }
    }
}
