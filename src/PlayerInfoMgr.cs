/*
 * Player save data. GameData holds coins as a string with a cached BigInteger, plus the wave,
 * prestige count, sign-in data and one TowerData per tower. Each of these marks itself dirty
 * through the shared PlayerInfoMgr.dataDirtyRecorder when it changes. InitWithEmptyData sets
 * defaults. OnDataLoadFinish fills missing fields and has each tower build its upgrade items from
 * the table. PlayerInfoMgr reads and adds coins through the GameData held by DataClassHandler and
 * sends OnCoinsAdd after each addition.
 */
using System.Collections.Generic;
using DG.Tweening;
using Ixberex;
using UnityEngine;


namespace SydaTia.Game
{
	/// <summary>
	/// 游戏数据
	/// </summary>
	public class GameData : IDataClass
	{
		public string lastPlayTimeString;
		public string fistStartTimeString;
		public SignData signData;
		public List<TowerData> lstTowerData;
		public string strCoins;
		public int wave;
		public int prestiges;
		/// <summary>
		/// Parsed from strCoins on first use and kept in step with it by AddGoldCount.
		/// </summary>
		private BigInteger m_GoldCount;

		public GameData()
		{
			this.SetDirtyRecorder( PlayerInfoMgr.dataDirtyRecorder );
		}

		public BigInteger GetCoins()
		{
			if ( m_GoldCount == null )
				m_GoldCount = new BigInteger( strCoins );
			return m_GoldCount;
		}

		/// <summary>
		/// 初始化默认数据
		/// </summary>
		public override void InitWithEmptyData()
		{
			Log.w( "InitWithEmptyData" );
			lastPlayTimeString = "0";
			// 当前游戏币为空
			if ( string.IsNullOrEmpty( strCoins ) )
			{
				// Existing coins are kept, so ResetData wipes progress but not coins.
				strCoins = "0";
			}

			m_GoldCount = new BigInteger( strCoins );

			wave = 0;
			prestiges = 0;
			signData = new SignData();
			lstTowerData = new List<TowerData>();
			InitTowers();
		}


		void InitTowers()
		{
			// These towers get upgrade lists only when Init runs, which OnDataLoadFinish does for
			// every tower.
			for ( var i = 0; i < Define.TOWER_COUNT; i++ )
			{
				var towerData = new TowerData( i );
				lstTowerData.Add( towerData );
				SetDataDirty();
			} 
		}

		/// <summary>
		/// 数据加载之后调用进行后续初期化， 比如运算
		/// </summary>
		public override void OnDataLoadFinish()
		{
			if ( string.IsNullOrEmpty( fistStartTimeString ) )
			{
				// Stored in the long date format, which GetPassDay later parses back. It is set
				// only when empty, so the first start date never moves.
				this.fistStartTimeString = System.DateTime.Now.ToLongDateString();
			}

			if ( signData == null )
			{
				signData = new SignData();
				
			}
			// Attaches sign data to the shared dirty recorder, whether it was loaded or newly
			// created.
			this.signData.SetDirtyRecorder( PlayerInfoMgr.dataDirtyRecorder ); 

			for ( int i = 0 ; i < lstTowerData.Count; i++ )
			{
				// Each tower builds its upgrade handlers here; GetHandlerByKey needs this first.
				lstTowerData[i].Init();
			}
		}

		public void ResetData()
		{
			// Clears the old sign data's dirty flag before InitWithEmptyData replaces it with a
			// new SignData.
			signData.ResetDataDirty();
			InitWithEmptyData();
		}

		public void AddGoldCount( BigInteger count )
		{
			m_GoldCount = GetCoins() + count;
			// Negative totals are clamped to 0, so spending more than is held leaves 0 coins.
			if ( m_GoldCount < 0 )
			{
				m_GoldCount = 0;
			}

			strCoins = m_GoldCount.ToString();
			SetDataDirty();
		}


		public void SetLastPlayTime( string time )
		{
			// Only a later time replaces the stored one. Both strings must parse as long, and a
			// parse failure throws.
			if ( long.Parse( time ) > long.Parse( lastPlayTimeString ) )
			{
				lastPlayTimeString = time;
				SetDataDirty();
			}
		}

		public int GetPassDay()
		{
			//datetime格式 2019/8/21 0:00:00 
			var startTime = System.DateTime.Parse( fistStartTimeString );
			var now = System.DateTime.Now;
			// Counts whole calendar days between first start and today, whatever the hour. For
			// example, a first start on the 1st with today the 3rd gives 2.
			return ( now.Date - startTime.Date ).Days;
		}
	}

	/// <summary>
	/// 签到信息
	/// </summary>
	public class SignData : DataDirtyHandler
	{
		public string firstStartTime = string.Empty;

		/// <summary>
		/// -1 means never signed. A pass-day count above the stored value opens the sign panel.
		/// </summary>
		public int passDay = -1;
		public int signId = -1;

		public SignData()
		{
			firstStartTime = System.DateTime.Now.ToLongDateString();
		}

		public void CheckPassDay()
		{
			var passDay = DataClassHandler<GameData>.data.GetPassDay();

			if ( passDay > this.passDay )
			{
				TMonoSingleton<UIMgr>.S.OpenTopPanel( UIID.SignPanel );
			}
		}

		public bool isGetDaily()
		{
			// True only when the stored day equals today's pass-day count.
			return DataClassHandler<GameData>.data.GetPassDay() == passDay;
		}

		public void GetGift( int rate = 1 )
		{

		}
	}


	public class TowerData : IDataClass
	{
		#region 玩家身上角色信息

		public List<UpgradeInfo> m_UpgradeInfoList;

		#endregion

		/// <summary>
		/// Tower position, 0 to TOWER_COUNT-1 for towers made by InitTowers, and -1 unless set.
		/// </summary>
		public int m_Index = -1;

		private UpgradeInfoHelper m_InfoHelper;

		public TowerData()
		{
			this.SetDirtyRecorder( PlayerInfoMgr.dataDirtyRecorder );
		}

		public TowerData( int index)
		{ 
			m_Index = index;
			this.SetDirtyRecorder( PlayerInfoMgr.dataDirtyRecorder );
		}

		public void Init()
		{
			this.SetDirtyRecorder( PlayerInfoMgr.dataDirtyRecorder );

			if ( m_UpgradeInfoList == null )
				m_UpgradeInfoList = new List<UpgradeInfo>();

			// Every tower uses the same belong key, so each tower gets its own copy of every Tower
			// upgrade row.
			m_InfoHelper = new UpgradeInfoHelper( "Tower" , m_UpgradeInfoList );

			// Marks the save dirty only when table rows were missing from the list and were added.
			if ( m_InfoHelper.InitAsTable() )
				SetDataDirty();

		}

		public UpgradeHandler GetHandlerByKey( string key )
		{
			// Returns null for an unknown key. It throws if Init has not run, because m_InfoHelper
			// is then null.
			return m_InfoHelper.GetHandlerByKey( key );
		}

	}

	public class PlayerInfoMgr
	{
		public static DataDirtyRecorder dataDirtyRecorder = new DataDirtyRecorder();

		/// <summary>
		/// Reads through GameData.GetCoins, so the first access parses strCoins.
		/// </summary>
		public static BigInteger playerCoins => DataClassHandler<GameData>.data.GetCoins();

		public static void AddCoins( BigInteger count )
		{
			DataClassHandler<GameData>.data.AddGoldCount( count );
			// The event is sent after the save is updated, so listeners see the new total.
			TSingleton<EventSystem>.S.Send( EventID.OnCoinsAdd );
		}
	}
}
