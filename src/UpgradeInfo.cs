#region Header

/**
 * 名称：道具信息
 * 
 * 说明：
 *     道具信息是一个道具的基础。
 *     道具的概念可以用在升级的时候光环、道具、法术之类的，也可用于商品系统
 * 
 * 功能：
 *    1，维护一个道具的基础信息（如道具的ID及是否购买过之类的信息）
 */

#endregion




namespace SydaTia.Game
{
	/// <summary>
	/// Saved state of one upgrade item, its id and level, plus the table row and handler that Init
	/// rebuilds from them.
	/// </summary>
	public class UpgradeInfo  : Ixberex.IDataClass
	{
		public int m_ItemID;		//道具ID
		/// <summary>
		/// -1 marks an unset level; Init raises any level below 0 to 1.
		/// </summary>
		public int m_ItemLevel = -1;		//当前道具级别

		private long m_Price;		//当前道具级别升级价格
		private TDUpgradeItem m_Data;
		private UpgradeHandler m_Handler;


		public UpgradeInfo()
		{
			this.SetDirtyRecorder( PlayerInfoMgr.dataDirtyRecorder );
		}

		public void Init( bool newPlayer )
		{
			this.SetDirtyRecorder( PlayerInfoMgr.dataDirtyRecorder );
			// Looks up the table row by m_ItemID; SetItemID must run first for a new item.
			m_Data = TDUpgradeItemTable.GetData( m_ItemID );

			// With no table row the handler stays null, and UpgradeInfoHelper leaves the item out
			// of its handlers.
			if ( m_Data == null )
			{ 
				Ixberex.Log.e( "Invalid UpgradeItem:" + m_ItemID );  
				return;
			}

			if ( m_ItemLevel < 0 )
				m_ItemLevel = 1;

			CalculatePrice();

			// SetInfo runs after the level is fixed, so the handler's first price sees level 1 or
			// the saved level.
			m_Handler = m_Data.handler.CreateHandler<UpgradeHandler>();
			m_Handler.SetInfo( m_Data , this );
		}

		public UpgradeHandler GetHandler()
		{
			return m_Handler;
		}

		public TDUpgradeItem GetData()
		{
			return m_Data;
		} 

		public int GetItemID()
		{
			return m_ItemID;
		}

		public void SetItemID( int id )
		{
			m_ItemID = id;
			SetDataDirty();
		}

		public void AddItemLevel( int level )
		{
			// Zero or negative steps are ignored, so levels never go down.
			if ( level <= 0 )
				return;

			this.m_ItemLevel += level;

			CalculatePrice();
			SetDataDirty();
		}

		public int GetItemLevel()
		{
			return m_ItemLevel;
		}

		public long GetPrice()
		{
			return m_Price;
		}

		private void CalculatePrice()
		{
		}
	}
}
