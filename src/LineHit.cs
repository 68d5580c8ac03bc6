/*
 * Pooled component that hits each enemy entering its 2D trigger, once per entry, with the default
 * damage of 1.
 */
using UnityEngine;
using Ixberex;
using UnityEngine.Networking;



namespace SydaTia.Game
{
	public class LineHit : PoolObjectComponent
    {
		

		[SerializeField] private ParticleSystem m_Particle;
		

		private void OnTriggerEnter2D( Collider2D collision )
		{
			var enermyBase = collision.GetComponent<EnermyBase>();
			if ( enermyBase != null )
			{
				enermyBase.Hit();
			}
		}
	}
}
