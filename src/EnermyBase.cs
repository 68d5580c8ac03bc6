/*
 * Enemy circle that falls toward the bottom of the screen, moves away from touching enemies, and
 * splits or dies when hit. Trigger enter and exit track touching enemies in m_ColliderEnermy.
 * Update averages their positions and moves away from that point at four times speed. It eases
 * toward that motion, adds a decaying external force, and clamps x inside the screen. Hit counts
 * damage against m_InitHp. At or past that value the enemy drops coins, spawns four smaller
 * enemies unless it is size 0, pushes neighbours away and returns to the pool.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using DG.Tweening;
using Ixberex;

namespace SydaTia.Game
{
	public class EnermyBase : MonoBehaviour
    {
		/// <summary>
		/// Enemies this one moves away from in Update. Trigger enter adds them and trigger exit
		/// removes them, and Update prunes or hands them over.
		/// </summary>
		public List<EnermyBase> m_ColliderEnermy = new List<EnermyBase>();

		public List<EnermyBase> ColliderEnermy { get { return m_ColliderEnermy; } }
		public SpriteRenderer rendererHit;
		public TextMeshPro m_Txt;

		private Vector3 m_TargetMovement;

		private float m_ScreenWidth;

		private Vector3 currentMovement;

		public SpriteRenderer renderer;

		private float m_SpeedMultiplier = 1f;
		private int m_EnermyId;
		private Vector3 m_ExternalForce = Vector3.zero;
		private double m_InitHitHp;
		private double m_InitHp = 10;
		private float m_Speed;
		private float m_SpeedScale = 1;
		private double m_Hit;

		private void Awake()
		{
			// Half-width of the main orthographic camera's view in world units: orthographicSize
			// is half the height, scaled by the aspect ratio. For example, size 10 on a 1080x1920
			// screen gives 5.625.
			m_ScreenWidth = Camera.main.orthographicSize * Screen.width / Screen.height;
			
		}

		/// <summary>
		/// Sets up a split-off enemy of the given size id. It takes half of initHp as hit points
		/// and takes its scale from Define.ENERMY_SIZE instead of the enemy table.
		/// </summary>
		public void ResetValue( int sizeId,double initHp)
		{
			renderer.sprite = TMonoSingleton<GameplayMgr>.S.ResLoader.LoadSync( "circle_0" + RandomHelper.Range( 1 , 5 ) ) as Sprite;
			m_InitHitHp = 0;
			// For example, initHp 40 gives 20 hit points.
			m_InitHp = initHp / 2;
			m_ColliderEnermy = new List<EnermyBase>();
			m_SpeedMultiplier = 1f;
			m_TargetMovement = Vector3.zero;
			currentMovement = Vector3.zero;


			m_EnermyId = sizeId;
			var size = Define.ENERMY_SIZE[m_EnermyId];
			transform.localScale = new Vector3( size , size , size );
			UpdateTxt();
		}
		/// <summary>
		/// Sets up a fresh enemy from its table row. Hit points come from CalHp and scale from the
		/// row's size. Speed is set so that 7 units take moveTime seconds at normal multiplier; for
		/// example, moveTime 3.5 gives 2 units per second.
		/// </summary>
		public void InitValue(int enermyId)
		{
			m_EnermyId = enermyId;
			CalHp();
			renderer.sprite = TMonoSingleton<GameplayMgr>.S.ResLoader.LoadSync( "circle_0" + RandomHelper.Range( 1 , 5 ) ) as Sprite;
			m_InitHitHp = 0;
			m_ColliderEnermy = new List<EnermyBase>();
			m_SpeedMultiplier = 1f;
			m_TargetMovement = Vector3.zero;
			currentMovement = Vector3.zero;
			var size = TDEnermyTable.GetData( enermyId ).size;
			transform.localScale = new Vector3( size , size , size );

			m_Speed = 7 / TDEnermyTable.GetData( m_EnermyId ).moveTime;
			UpdateTxt();
		}

		private void CalHp()
		{
			
			m_Hit = TDEnermyTable.GetData( m_EnermyId ).hit;
			double initHp = 0;
			// Wave 0 enemies get 1 hit point. Later waves multiply the wave's attack value by the
			// row's hit and the prestige difficulty factor; for example, 50 × 2 × 1.5 gives 150.
			if ( DataClassHandler<GameData>.data.wave > 0 )
			{
				var waveAttack = TSingleton<SpawnMgr>.S.GetAttDamageAppliedByMinSpeed( DataClassHandler<GameData>.data.wave );
				initHp = waveAttack * m_Hit * TSingleton<PrestigesMgr>.S.GetDifficultyFactor();
			}
			else
			{
				initHp = 1;
			}

			
			m_InitHp = initHp;
		}

		

		private void OnTriggerEnter2D( Collider2D other )
		{
			var enermyBase = other.GetComponent<EnermyBase>();
			if ( enermyBase != null )
			{
				// Only a higher enemy is recorded, or one at exactly the same height that is not
				// already tracking this one. This way two level enemies do not both record each
				// other.
				if ( enermyBase.transform.position.y > transform.position.y )
				{
					if ( !m_ColliderEnermy.Contains( enermyBase ) )
						m_ColliderEnermy.Add( enermyBase );
				}
				else if ( enermyBase.transform.position.y == transform.position.y )
				{
					if ( !enermyBase.m_ColliderEnermy.Contains( this ) && !m_ColliderEnermy.Contains( enermyBase ) )
						m_ColliderEnermy.Add( enermyBase );
				}
			}
		}

		private void OnTriggerExit2D( Collider2D other )
		{
			var enermyBase = other.GetComponent<EnermyBase>();
			if ( enermyBase != null )
			{
				// Remove does nothing if the enemy was not tracked.
				m_ColliderEnermy.Remove( enermyBase );
			}
		}

		void Update()
		{
			// Paused or zero-length frames skip all movement.
			if ( Time.timeScale <=0 || Time.deltaTime <= 0)
			{
				return;
			}

			// An enemy above y 20 that still has neighbours is moved to a new spawn position and
			// its list is emptied.
			if ( transform.position.y > 20 && m_ColliderEnermy.Count > 0 )
			{
				transform.position = TSingleton<SpawnMgr>.S.GetRandomSpawnPos();
				m_ColliderEnermy.Clear();
			}


			// With no neighbours it falls straight down at normal speed.
			if ( m_ColliderEnermy.Count == 0 )
			{
				m_TargetMovement = Vector3.down;
				m_SpeedMultiplier = 1;
			}
			else
			{
				for ( int i = 0; i < m_ColliderEnermy.Count; i++ )
				{
					if ( !m_ColliderEnermy[i].gameObject.activeSelf )
					{
						m_ColliderEnermy.RemoveAt( i );
						continue;
					}
					var target = m_ColliderEnermy[i].transform.position;
					if ( ( target - transform.position ).magnitude > 2 )
					{
						m_ColliderEnermy.RemoveAt( i );
					}
					else
					{

						if ( target.y > transform.position.y )
						{
							// A neighbour that is now higher gets this enemy added to its own list
							// and is dropped from this one, so the higher enemy does the moving
							// away.
							if ( !m_ColliderEnermy[i].ColliderEnermy.Contains( this ) )
								m_ColliderEnermy[i].ColliderEnermy.Add( this );
							m_ColliderEnermy.RemoveAt( i );
						}
					}
				}

				{
					Vector3 target = Vector3.zero;
					for ( int i = 0; i < m_ColliderEnermy.Count; i++ )
					{
						target += m_ColliderEnermy[i].transform.position;
					}
					target /= m_ColliderEnermy.Count;

					// Points away from the neighbours' average position, with the vertical part
					// scaled by 0.8, and moves at 4 times speed. For example, a single neighbour
					// straight below gives the direction up.
					var direction = -( target - transform.position ).normalized;
					direction.y *= 0.8f;
					m_TargetMovement = direction;

					m_SpeedMultiplier = 4;
				}
				
			}
			
			if ( transform.position.y > 7 )
			{
				// Above y 7 a pull toward x 0 is added, proportional to the distance from centre
				// divided by the screen half-width and then by 7.
				m_TargetMovement += Vector3.right * ( 0 - transform.position.x ) / m_ScreenWidth / 7;
			}

			// The external force from neighbours' pushes decays toward zero at rate 4 per second
			// and is added on top of the eased movement each frame.
			m_ExternalForce = Vector3.Lerp( m_ExternalForce , Vector3.zero , Time.deltaTime * 4 );
			// Normalizing keeps only the heading; the magnitude becomes m_SpeedMultiplier ×
			// m_Speed.
			m_TargetMovement = m_TargetMovement.normalized * m_SpeedMultiplier * m_Speed;

			// The easing factor simplifies to 10/60 per frame whatever the frame time, since
			// deltaTime cancels out.
			currentMovement = Vector3.Lerp( currentMovement , m_TargetMovement , Time.deltaTime * ( 10 / ( Time.deltaTime * 60 ) ) ) + m_ExternalForce;

			transform.Translate( currentMovement * Time.deltaTime * m_SpeedScale );

			var pos = transform.position;
			// Keeps the centre at least localScale.x away from each screen edge.
			pos.x = Mathf.Clamp( pos.x , transform.localScale.x - TMonoSingleton<GameCamMgr>.S.ScreenWidth / 2f , TMonoSingleton<GameCamMgr>.S.ScreenWidth / 2f - transform.localScale.x );

			transform.position = pos;

			// Stays hidden until it has dropped below one unit above the top screen edge.
			UpdateDisplay( transform.position.y < ( TMonoSingleton<GameCamMgr>.S.ScreenHeight / 2 + 1 ) );

		}

		void UpdateDisplay( bool isShowObj )
		{
			renderer.enabled = isShowObj;
		}

		/// <summary>
		/// Adds this enemy's hit points to the wave HP total. Then it nudges every enemy caught in
		/// a circle cast of radius localScale.x away from this centre with force 0.15.
		/// </summary>
		private void RepulseOtherEnemies()
		{
			TSingleton<SpawnMgr>.S.AddCurrentWaveHp( m_InitHp );
            RaycastHit2D[] hits = Physics2D.CircleCastAll( transform.position , transform.localScale.x , Vector2.up , 0.01f );
			for ( int i = 0 ; i < hits.Length; i++ )
			{
				var enemy = hits[i].collider.GetComponent<EnermyBase>();

				if ( enemy )
				{
					var newPos = enemy.transform.position;
					// Each neighbour is treated as at least one unit higher, so the push always
					// has an upward part. For example, a neighbour level with it and 1 unit to the
					// right is pushed at 45°, about (0.106, 0.106).
					newPos.y = Mathf.Max( transform.position.y + 1 , newPos.y );
					{
						var vy = newPos.y - transform.position.y;
						var arctanValue = Mathf.Atan2( vy , newPos.x - transform.position.x );	
						enemy.AddForce( new Vector3( Mathf.Cos( arctanValue ) * 0.15f , Mathf.Sin( arctanValue ) * 0.15f , 0 ) );
					}
					
				}
			}
		}

		/// <summary>
		/// Spawns four enemies of the next smaller size id around the upper half. Even i start at
		/// the left edge, and odd i are shifted right by a random 1 to 1.5 times half the scale.
		/// </summary>
		private void GenerateSubEnemies(int sizeId)
		{
			var offset = transform.localScale.x / 2;
			for ( int i = 0; i < 4; i++ )
			{
				int leftPoint = i % 2;
				var enermyBase = TSingleton<SpawnMgr>.S.SpawnEnemy( sizeId-1);
				enermyBase.transform.position = transform.position + new Vector3( -transform.localScale.x * 0.5f + offset * RandomHelper.Range( 1f , 1.5f ) * leftPoint , transform.localScale.x * 0.5f - offset * RandomHelper.Range( 0.2f , 0.5f ) , 0 );
			}
		}

		private void AddForce( Vector3 force )
		{
			this.m_ExternalForce += force;
		}

		public void Hit(int damage = 1)
		{
			TMonoSingleton<AudioMgr>.S.PlaySound( "hitted" , false );
			TMonoSingleton<EffectControl>.S.PlayBombEffect( transform.position , "Bomb" + m_EnermyId );
			// Size id 0 dies on any hit, without counting damage or splitting.
			if ( m_EnermyId == 0 )
			{
				TMonoSingleton<EffectControl>.S.PlayBombEffect( transform.position , "efff_die" );
				TSingleton<SpawnMgr>.S.CreateCoins( transform.position , m_EnermyId+1 );
				RepulseOtherEnemies();
				m_ColliderEnermy = new List<EnermyBase>();
				TSingleton<SpawnMgr>.S.RemoveEnemy();
				TMonoSingleton<GameObjectPoolMgr>.S.Recycle( gameObject );

				return;
			}
			// Damage accumulates. For example, 20 hit points take 20 hits of 1, or 2 hits of
			// SkillBase's 10.
			m_InitHitHp += damage;
			if ( m_InitHitHp >= m_InitHp )
			{
				TSingleton<SpawnMgr>.S.CreateCoins( transform.position , m_EnermyId + 1 );
				if ( m_EnermyId > 0 )
				{
					GenerateSubEnemies( m_EnermyId );
				}
				RepulseOtherEnemies();
				m_ColliderEnermy = new List<EnermyBase>();
				TSingleton<SpawnMgr>.S.RemoveEnemy();
				TMonoSingleton<GameObjectPoolMgr>.S.Recycle( gameObject );
			}
			else
			{
				// A hit that is survived briefly squashes the sprite and flashes the hit overlay.
				// Running tweens are killed first, so repeated hits restart from the base size and
				// full alpha.
				var size = Define.ENERMY_SIZE[m_EnermyId];
				transform.DOKill();
				transform.localScale = new Vector3( size , size , size );
				transform.DOScale( new Vector3( size +0.1f, size - 0.1f , size ) , 0.1f ).OnComplete( () => { transform.localScale = new Vector3( size , size , size ); } );

				rendererHit.DOKill();
				var color = rendererHit.color;
				rendererHit.color = new Color( color.r , color.g , color.b , 1 );
				rendererHit.DOFade( 0 , 0.2f );

				UpdateTxt();
			}
		}

		private void UpdateTxt()
        {
			// Shows the remaining hit points truncated to an int; size 0 enemies show no number.
			m_Txt.text = m_EnermyId == 0 ? string.Empty  : ( (int)( m_InitHp - m_InitHitHp ) ).ToString();
		}
    }
}
