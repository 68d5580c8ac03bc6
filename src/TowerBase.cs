/*
 * Tower that fires at the nearest enemy within 10 units, at most once per half second. Update
 * accumulates time and, once past the interval, searches with an overlap circle. The timer resets
 * only when a target is found, so a tower with nothing in range fires as soon as an enemy appears.
 * Fire turns toward the target, broadcasts the angle with the tower's index, spawns a bullet and
 * plays a sound.
 */
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
	public class TowerBase : MonoBehaviour
    {
		private float m_CurrentHitTime = 0f;
		private float m_HitInterval = 0.5f;
		private Vector3 m_Rotation = Vector3.zero;
		public Vector3 Rotation => m_Rotation;
		private TowerData m_Data;

		private EnermyBase m_ClosestEnermy;

		/// <summary>
		/// Must run before the first shot, since Fire reads the tower index from this data.
		/// </summary>
		public void RegistData( TowerData data )
		{
			m_Data = data;
		}

		void Update()
		{
			m_CurrentHitTime += Time.deltaTime;
			if ( m_CurrentHitTime > m_HitInterval )
			{
				if ( SearchClosestEnermy() )
				{
					m_CurrentHitTime = 0;
					Fire();
				}
			}
		}

		private bool SearchClosestEnermy()
		{
			var hitAll = Physics2D.OverlapCircleAll( transform.position , 10 );
			m_ClosestEnermy = null;
			float minDistance = float.MaxValue;
			for ( int i = 0; i < hitAll.Length; i++ )
			{
				var enemy = hitAll[i].GetComponent<EnermyBase>();
				if (enemy != null)
				{
                    // Squared distances are enough to pick the nearest one without a square root.
                    var distance = ( ( transform.position - enemy.transform.position ).sqrMagnitude);
                    if (distance < minDistance)
                    {
						minDistance = distance;
						m_ClosestEnermy = enemy;
                    }
                }
			}
			return m_ClosestEnermy != null;
		}

		

		private void Fire()
		{
			if (m_ClosestEnermy != null)
            {
                // Signed angle around the z axis from world up to the target. It is stored as the
                // z rotation in Rotation and sent along with the tower index.
                var ang = Vector3.up.AngleSigned( m_ClosestEnermy.transform.position - transform.position , new Vector3( 0 , 0 , 1 ) );
                m_Rotation = new Vector3( 0 , 0 , ang );


                Ixberex.TSingleton<EventSystem>.S.Send( EventID.UpdatePlaneRotation , m_Data.m_Index , ang );
				TSingleton<SpawnMgr>.S.CreateBullect( transform.position , m_ClosestEnermy , ang,"Bullect" );
				TMonoSingleton<AudioMgr>.S.PlaySound( "shoot" , false );
            }
		}

		
	}
}
