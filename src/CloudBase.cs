/*
 * Decorative cloud. On creation it picks a random sprite, a scale between 0.8 and 1.5, and a
 * rightward speed below 0.8. It drifts right each frame and returns to the pool once it is more
 * than one unit past the right screen edge. Awake runs once per instance, so a recycled cloud
 * keeps its look.
 */
using UnityEngine;
using DG.Tweening;
using Ixberex;

namespace SydaTia.Game
{
	public class CloudBase : MonoBehaviour
    {
		public SpriteRenderer renderer;
		float m_Speed = 1;

		private void Awake()
		{
			renderer.sprite = TMonoSingleton<GameplayMgr>.S.ResLoader.LoadSync( "cloud_0" + RandomHelper.Range( 1 , 3 ) ) as Sprite;
			var scale = RandomHelper.Range( 0.8f , 1.5f );
			transform.localScale = new Vector3( scale , scale , scale );

			m_Speed = RandomHelper.Range( 0.0f , 0.8f );
		}

		void Update()
		{
			transform.Translate( Vector3.right * Time.deltaTime * m_Speed );

			if (transform.position.x > TMonoSingleton<GameCamMgr>.S.ScreenWidth / 2f + 1)
			{
				TMonoSingleton<GameObjectPoolMgr>.S.Recycle( gameObject );
			}
		}
	}
}
