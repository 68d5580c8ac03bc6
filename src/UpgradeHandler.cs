#region Header

/**
 * 名称：升级处理器
 * 
 * 说明：
 *     用于处理一个升级的逻辑。
 *     但因为游戏的需求多变，计算升级后的数值和计算升级后的价格都可以抽象成这个类（继承）。
 *     最重要的是如何刷新功能了。基于此游戏项目抽象出来的框架，已经实现了升级的价格和效果2个计算。
 * 
 * 功能：
 *    1，维护自SetInfo来的道具信息。
 *    
 * 框架功能使用建议：
 *    1，这是一个最为灵活的升级处理器，如果有新的公式计算需求（如升级武力效果，计算升级价格），就在这里抽象成一个虚方法。
 */

#endregion


using Ixberex;


namespace SydaTia.Game
{
	/// <summary>
	/// Base upgrade logic shared by item types. Subclasses fill in CalculateValue and
	/// CalculatePrice, and listeners subscribe to the two actions to refresh UI.
	/// </summary>
	public  class UpgradeHandler
	{
		public System.Action On_ActionUpdateValue;
		public System.Action On_ActionUpdatePrice;
		protected TDUpgradeItem m_Data;
		protected UpgradeInfo m_Info;

		public void SetInfo( TDUpgradeItem data , UpgradeInfo info )
		{
			this.m_Data = data;
			this.m_Info = info;
			
			// Price is computed before value here, while ProcessClickAction computes value first;
			// the base versions do nothing.
			CalculatePrice();
			CalculateValue();
		}

		public void FireValueUpdateEvent()
		{
            if ( On_ActionUpdateValue != null )
			{
                On_ActionUpdateValue();
			}
		}

		public void FirePriceUpdateEvent()
		{
            if ( On_ActionUpdatePrice != null )
            {
                On_ActionUpdatePrice();
            }
		}

		public TDUpgradeItem data
		{
			get { return m_Data; }
		}

		/// <summary>
		/// 判断是否可以点击
		/// </summary>
		public virtual bool isActionAble
		{
			// Compares coins with the long price stored on UpgradeInfo. For example, 150 coins
			// against a price of 100 allows the click.
			get { return PlayerInfoMgr.playerCoins >= m_Info.GetPrice(); }
		}

		/// <summary>
		/// 点击
		/// </summary>
		public void ProcessClickAction()
		{
			if ( isActionAble )
			{
				// The level rises by exactly one per click. Derived values are recomputed before
				// listeners are told, so they read fresh numbers.
				m_Info.AddItemLevel( 1 );
				CalculateValue();
				CalculatePrice();

				FirePriceUpdateEvent();
				FireValueUpdateEvent();
			}
		}

		protected virtual void CalculateValue()
		{ }

		protected virtual void CalculatePrice()
		{ }
	}
}
