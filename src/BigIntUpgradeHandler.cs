#region Header
/**
 * 名称：BigInt升级基础器
 * 
 * 说明：BigInt是一个很大的整数计量单位，在游戏中用于表示武力，价格，生命等的变量定义
 * 
 * 功能：
 *    1，维护BigInt类型的升级字段
 *    2，刷新BigInt类型字段的按钮的UI状态
 * 
 * 您仍然可以参考IntUpgradeHandle来书写和理解这个类。
 */
#endregion


using Ixberex;


namespace SydaTia.Game
{
	/// <summary>
	/// Upgrade handler whose price is a BigInteger. CalculateValue leaves m_EffectValue at 0, so
	/// effectValue stays 0 unless a subclass sets it.
	/// </summary>
	public class BigIntUpgradeHandler : UpgradeHandler
	{
		protected float m_EffectValue = 0;
		protected BigInteger m_UpdatePrice;

		public float effectValue { get { return m_EffectValue; } }

		public BigInteger updatePrice { get { return m_UpdatePrice; } }

		protected override void CalculateValue()
		{
		}

		protected override void CalculatePrice()
		{
			// The price is the item's current level plus the table's initPrice. For example, level
			// 3 with initPrice 100 gives 103. SetInfo computes it, and it is computed again after
			// each level-up.
			m_UpdatePrice = m_Info.GetItemLevel() + new BigInteger( m_Data.initPrice );
			
		}
	}

}
