#region Header

/**
 * 名称：升级按钮UI刷新器
 * 
 * 说明：
 *     更新按钮UI状态。
 *     
 *     这是一个抽象类，也就是说它不能作为变量存在。负责更新按钮的UI状态（如图标，当前道具的级别显示，效果显示等）。
 *     如果按钮UI状态有所不同，继承它然后重写里面的UpdateButtonUI方法。
 *     当扩展一个新的策划定义的道具（如果这个道具涉及到UI状态改变）时，继承这个类，重写UpdateButtonUI方法，
 *     并将这个类名配置进当前道具所引用的 UpgradeButton里。
 *     简单来讲，概括为在TDUpgradeButton中配置UI状态更新器，然后继承ButtonUpdater重写ButtonUpdater.UpdateButtonUI。
 * 
 * 框架功能使用建议：
 *     1，在TDUpgradeButton中配置UI状态更新器
 *     2，了解如何将道具添加到游戏中：请参考GameData的InitTowers方法。
 *     3，了解设定，获取道具信息的一些简易的API: UpgradeInfoHelper的一些API
 */

#endregion



using System;
using System.Collections.Generic;
using Ixberex;




namespace SydaTia.Game
{ 
	/// <summary>
	/// Base for UI refreshers chosen by class name. GetUpdater creates each named updater once and
	/// shares it from a static cache. The default UpdateButtonUI does nothing.
	/// </summary>
	public class ButtonUpdater
	{
		
		protected static Dictionary<string, ButtonUpdater> m_UpdaterMap = new Dictionary<string, ButtonUpdater>();

		public static ButtonUpdater GetUpdater( string name )
		{
			ButtonUpdater updater = null;
			// A failed creation is cached as null too, so a bad name is logged once and later
			// lookups return null without retrying. A null name throws from the dictionary before
			// reaching CreateButtonUpdater.
			if ( !m_UpdaterMap.TryGetValue( name , out updater ))
			{
				updater = ButtonUpdater.CreateButtonUpdater( name );
				m_UpdaterMap.Add( name , updater );
			}

			return updater;
		}

		protected static ButtonUpdater CreateButtonUpdater( string className )
		{
			if ( String.IsNullOrEmpty( className ) )
				return null;

			// Type.GetType resolves a namespace-qualified name such as
			// SydaTia.Game.ButtonUpdate_Normal in this assembly. Types in other assemblies need an
			// assembly-qualified name.
			Type type = Type.GetType( className );

			if ( type == null )
			{
				Log.e( "Not Find ButtonUpdater Class:" + className );

				return null;
			}

			try
			{
				// The true argument allows a non-public parameterless constructor. A type that is
				// not a ButtonUpdater yields null from the as cast.
				object instance = Activator.CreateInstance( type , true );

				return instance as ButtonUpdater;
			}
			catch ( Exception e )
			{
				// Constructor failures are logged and fall through to return null.
				Log.e( e );
			}

			return null;
		}

		public virtual void UpdateButtonUI( UpgradeButton button , UpgradeHandler handler )
		{ }
	}

	/// <summary>
	/// BigInt价格更新器
	/// 
	/// warn  :当前项目项目的价格使用BigInteger的，因此此按钮更新器适用于刷新价格类型为BigInt的按钮
	///        当您自己开发一个这样的按钮时，请特别注意传入的Handler实际类型是否匹配（因为类型不匹配会导致崩溃）
	/// 
	/// </summary>
	public class ButtonUpdate_Normal : ButtonUpdater
	{ 
		public override void UpdateButtonUI(UpgradeButton button, UpgradeHandler handler)
		{
			base.UpdateButtonUI( button , handler );
			BigIntUpgradeHandler bigIntHandler = (BigIntUpgradeHandler)handler;
			// The price is shortened with BigToShortString, using a newline as separator and the
			// ShortLine style.
			button.m_TxtPrice.text = bigIntHandler.updatePrice.BigToShortString( "\n" , BigIntToShortHelper.ShortType.ShortLine );
		}
	}
}
