/*
 * Indexes the upgrade entries of one owner key by their data key, initialising each stored entry,
 * and can extend them from the upgrade item table. The list passed in is kept and appended to, not
 * copied.
 */
using System.Collections.Generic;
using UnityEngine;
using Qarth;

namespace SydaTia.Game
{
	public class UpgradeInfoHelper
	{
		private List<UpgradeInfo> m_UpgradeInfoList;
		private string m_BelongKey; 
		public UpgradeInfoHelper(string belongKey, List<UpgradeInfo> infoList)
		{
			m_BelongKey = belongKey;
			m_UpgradeInfoList = infoList;

			m_UpgradeHandlerMap = new Dictionary<string, UpgradeHandler>();
			for (int i = 0; i < m_UpgradeInfoList.Count; ++i)
			{
				m_UpgradeInfoList[i].Init(false);
				// Dictionary.Add throws on a repeated key, so the given entries must have distinct
				// keys.
				m_UpgradeHandlerMap.Add(m_UpgradeInfoList[i].GetData().key, m_UpgradeInfoList[i].GetHandler());
			}
		}

		private Dictionary<string, UpgradeHandler> m_UpgradeHandlerMap;

		public bool InitAsTable()
		{
			List<TDUpgradeItem> list = TDUpgradeItemTable.dataList;
			bool changed = false;
			for (int i = 0; i < list.Count; i++)
			{
				TDUpgradeItem data = list[i];
				if (data.belong == m_BelongKey)
				{
					// Only table rows of this owner that have no handler yet are added; the result
					// is true if any were.
					if (!m_UpgradeHandlerMap.ContainsKey(data.key))
					{
						AddItem(data);
						changed = true;
					}
				}
			}
			return changed;
		}

		public UpgradeHandler GetHandlerByKey(string key)
		{
			UpgradeHandler handler;
			if (m_UpgradeHandlerMap.TryGetValue(key, out handler))
			{
				return handler;
			}
			else if(m_UpgradeInfoList.Count > 0 && m_UpgradeHandlerMap.TryGetValue(m_UpgradeInfoList[m_UpgradeInfoList.Count-1].m_ItemID.ToString(), out handler))
			{
				return handler;
			}
			return null;
		}

		protected void AddItem(TDUpgradeItem data)
		{
			UpgradeInfo mInfo = new UpgradeInfo();
			mInfo.SetItemID(data.id);
			mInfo.Init(true);
			m_UpgradeInfoList.Add(mInfo);
			m_UpgradeHandlerMap.Add(data.key, mInfo.GetHandler());
		}
	}
}
