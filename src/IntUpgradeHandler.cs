#region Header
/**
 * 名称：int升级基础器
 */
#endregion


#region Header
using Ixberex;
#endregion


namespace SydaTia.Game
{
	/// <summary>
	/// Upgrade handler with an int effect value. CalculateValue does nothing, so effectValue stays
	/// 0, and the base's empty price calculation is kept.
	/// </summary>
	public class IntUpgradeHandler : UpgradeHandler
	{
		protected int m_EffectValue = 0 ;

		public int effectValue { get { return m_EffectValue; } }

		protected override void CalculateValue()
		{
		}
	}
}
