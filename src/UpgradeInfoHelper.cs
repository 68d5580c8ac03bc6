#region Header

/**
 * 名称：升级信息助手
 * 
 * 说明：
 *     管理升级功能的接口
 *     
 * 功能：
 *    1，开启一个道具管理。就是维护一个道具组（List）的类
 *    2，初始化之前不存在过的道具信息
 *    3，获取多个道具处理器
 *    4，获取某个道具的处理器
 */

#endregion


#region Header
using System.Collections.Generic;
#endregion


namespace SydaTia.Game
{
	public class UpgradeInfoHelper
	{
		private List<UpgradeInfo> m_UpgradeInfoList;

		private string m_BelongKey;

		//道具的效果计算合
		private Dictionary<string , UpgradeHandler> m_UpgradeHandlerMap;

		/// <summary>
		/// 初始化升级信息助手
		/// </summary>
		/// <param name="belongKey">这个对应道具列表的归属</param>
		/// <param name="infoList"></param>
		public UpgradeInfoHelper( string belongKey , List<UpgradeInfo> infoList )
		{
			// The list is shared, not copied, so items added here land in the saved TowerData
			// list.
			m_BelongKey = belongKey;
			m_UpgradeInfoList = infoList;
			m_UpgradeHandlerMap = new Dictionary<string , UpgradeHandler>();
			
			for ( int i = 0 ; i < m_UpgradeInfoList.Count ; i++ )
			{
				m_UpgradeInfoList[i].Init( false );
				// An item the table no longer has stays in the save but gets no handler.
				if ( m_UpgradeInfoList[i].GetData() == null )
					continue;
				// Duplicate keys in the saved list throw from Dictionary.Add.
				m_UpgradeHandlerMap.Add( m_UpgradeInfoList[i].GetData().key , m_UpgradeInfoList[i].GetHandler() );
			}
		}

		/// <summary>
		/// 用此InitAsTable的API功能主要用于加道具（道具点）的功能
		/// </summary>
		/// <returns></returns>
		public bool InitAsTable()
		{
			//这里的同种道具会追加一次，具有可收集属性的道具有效
			var dataList = TDUpgradeItemTable.dataList;

			bool result = false;

			for ( int i = 0 ; i < dataList.Count ; i++ )
			{
				var data = dataList[i];
				//如果是选择范围的所属物 且 次道具的使用处理器没有被记录
				if ( data.belong == m_BelongKey && !m_UpgradeHandlerMap.ContainsKey( data.key ) )
				{
					AddItem( data );
					result = true;
				}
			}

			return result;
		}

		public UpgradeHandler GetHandlerByKey( string key )
		{
			UpgradeHandler handler = null;
			
			//通过道具的Key值，获取对应的计算对象
			m_UpgradeHandlerMap.TryGetValue( key , out handler );

			return handler;
		}

		protected void AddItem( TDUpgradeItem data )
		{
			UpgradeInfo info = new UpgradeInfo();

			info.SetItemID( data.id );
			// The id is set before Init, which looks the table row up by it.
			info.Init( true );

			m_UpgradeInfoList.Add( info );
			m_UpgradeHandlerMap.Add( data.key , info.GetHandler() );

		}
	}
}
