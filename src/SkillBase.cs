/*
 * Hits each enemy that enters its 2D trigger with 10 damage.
 */
using UnityEngine;

namespace SydaTia.Game
{
	public class SkillBase : MonoBehaviour
	{
		private void OnTriggerEnter2D( Collider2D other )
		{
			var enermyBase = other.GetComponent<EnermyBase>();
			if ( enermyBase != null )
			{
				enermyBase.Hit(10);
			}
		}
	}
}
