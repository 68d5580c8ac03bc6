/*
 * Moves a bullet along its local up axis at 15 units per second. When it touches a collider tagged
 * EnemyTag that has an EnermyBase, it hits that enemy for 1 and returns the bullet to the pool.
 * Shoot records the launch data and clears the trail left from the bullet's previous use.
 */
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
	public class BullectBase : MonoBehaviour
    {
		public TrailRenderer trail;

		private EnermyBase m_EnermyBase;

		private Vector3 m_From = Vector3.zero;
		private double m_Damage;
		private Vector3 m_Direction;

		public void Shoot( Vector3 from , EnermyBase target ,double damage)
		{
			this.m_From = from;
			
			m_EnermyBase = target;
			m_Damage = damage;
			
			if ( trail != null )
			{
				trail.Clear();
			}
		}

		void Update()
		{
			transform.Translate( Vector3.up * Time.deltaTime * 15 , Space.Self );
		}

		private void OnTriggerEnter2D( Collider2D other )
		{
			if ( other.CompareTag( "EnemyTag" ) )
			{
				var enemy = other.GetComponent<EnermyBase>();
				if ( enemy )
				{
					enemy.Hit(1);
					TMonoSingleton<GameObjectPoolMgr>.S.Recycle( gameObject );
				}
			}
		}
	}
}
