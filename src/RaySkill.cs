/*
 * Pooled ray that damages the enemies it overlaps once it is released. Release enables its 2D
 * collider, and FixedUpdate counts physics frames only while released. OnTriggerStay2D hits an
 * overlapping enemy for 1 on frames where that count is a multiple of m_HitFrameSpace, and
 * attaches a pooled sub-effect to it. OnReset2Cache disables and rewinds the ray and recycles
 * every sub-effect it spawned.
 */
using System.Collections.Generic;
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    public class RaySkill : PoolObjectComponent
    {
        [SerializeField]
        private Collider2D m_Collision2D;

        /// <summary>
        /// With the default of 1, every frame qualifies. With 3, hits land at counts 0, 3, 6 and so
        /// on. The count starts at 0, so an enemy already overlapping is hit at once.
        /// </summary>
        [SerializeField]
        private long m_HitFrameSpace = 1;
        [SerializeField]
        private long m_FrameCount; //射线存在的时间

        [SerializeField]
        //后续遇到的新特效
        private string m_SubEffect;

        private List<GameObject> m_TempSubEffects = new List<GameObject>();

        private bool m_IsReleased;

        /// <summary>
        /// Turns the ray on. m_TempSubEffects, which OnReset2Cache clears, exists from the start,
        /// so a ray recycled without being released has an empty list to clear.
        /// </summary>
        public void Release()
        {
            if(m_TempSubEffects == null)
            {
                m_TempSubEffects = new List<GameObject>();
            }
            m_IsReleased = true;
            m_Collision2D.enabled = true;
        }

        private void FixedUpdate()
        {
            if (!m_IsReleased)
            {
                return;
            }
            m_FrameCount++;
        }

        private void OnTriggerStay2D(Collider2D collision)
        {
            if (!m_IsReleased)
            {
                return;
            }
            EnermyBase enermyBase = collision.GetComponent<EnermyBase>();
            if(enermyBase != null && m_FrameCount % m_HitFrameSpace == 0)
            {
                DoDamage(enermyBase);
            }
        }


        private void DoDamage(EnermyBase enermyBase)
        {
            //生成特效
            GameObject subEffect = TMonoSingleton<GameObjectPoolMgr>.S.Allocate(m_SubEffect);
            subEffect.transform.SetParent(enermyBase.transform);
            subEffect.transform.localPosition = Vector3.zero;
            // Effects are kept here so OnReset2Cache can recycle them. Until then they stay
            // parented to the enemy they were attached to.
            m_TempSubEffects.Add(subEffect);


            enermyBase.Hit(1);
        }

        public override void OnReset2Cache()
        {
            m_Collision2D.enabled = false;
            m_IsReleased = false;
            m_FrameCount = 0;

            m_TempSubEffects.ForEach(effect => TMonoSingleton<GameObjectPoolMgr>.S.Recycle(effect));
            m_TempSubEffects.Clear();
        }

    }
}
