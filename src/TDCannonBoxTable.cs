/*
 * Holds the "cannonBox" rows, keyed by id and kept in file order, and draws plane levels by
 * weight. Parse is handed to the table metadata; it empties both stores and refills them row by
 * row. A row whose id is already present is logged and dropped, so the first such row wins.
 * GetData logs a warning and gives null for an unknown id.
 */
using System.Collections.Generic;
using SydaTia.Game;
using Qarth;

namespace SydaTia.Game
{
	public static class TDCannonBoxTable
	{
		
		//行解析完成时回调
		private static void CompleteRowAdd(TDCannonBox tdData)
		{
			
		}
		//  表格元数据
		private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "cannonBox");
		public  static TDTableMetaData metaData
		{
			get	{
				return m_MetaData;
			}
		}
			

		/// <summary>
		/// The cache and the list hold the same rows, added together in OnAddRow.
		/// </summary>
		private static Dictionary<int, TDCannonBox> m_DataCache = new Dictionary<int, TDCannonBox>();
		private static List<TDCannonBox> m_DataList = new List<TDCannonBox>();
		//解析数据
	    public static void Parse(byte[] fileData)
	    {
            m_DataCache.Clear();
		    m_DataList.Clear();
		
		    DataStreamReader dataR = new DataStreamReader(fileData);
		    int rowCount = dataR.GetRowCount();

		    int[] filedIndex = dataR.GetFieldIndex(TDCannonBox.GetFieldHeadIndex());

		    for(int j= 0; j < rowCount; j++)
		    {
				TDCannonBox tdData = new TDCannonBox();
				tdData.ReadRow(dataR, filedIndex);

			    // Duplicate ids are turned away here, before the row reaches either store.
			    OnAddRow(tdData);
				tdData.Reset();
				CompleteRowAdd(tdData);
		    }

		    Log.i(string.Format("Parse Success TDCannonBox"));
        }

        private static void OnAddRow(TDCannonBox memberInstance)
		{
			int key = memberInstance.id;
			if(m_DataCache.ContainsKey(key))
			{
				Log.e(string.Format("Invaild,  TDCannonBoxTable Id already exists {0}", key));
				return;
			}
			
			m_DataCache.Add(key, memberInstance);
			m_DataList.Add(memberInstance);
		}

		public static void Reload(byte[] fileData)
		{
			//再解析加载新数据
			Parse(fileData);
		}
		
		public static int count
		{
			get{
				return m_DataCache.Count;
			}
		}
		public static List<TDCannonBox> dataList
		{
			get
			{
				return m_DataList;
			}
		}
		public static TDCannonBox GetData(int key)
		{
			if(m_DataCache.ContainsKey(key))
			{
				return m_DataCache[key];
			}
			
			Log.w(string.Format("Can't find key {0} in TDCannonBox", key));
			
			return null;
		}

		/// <summary>
		/// A plane level drawn by the rows' free-ad weights.
		/// </summary>
		public static int GetRandomFreeAd()
		{
			return GetRandomLevel(true);
		}

		/// <summary>
		/// A plane level drawn by the rows' free-box weights.
		/// </summary>
		public static int GetRandomFreeLevel()
		{
			return GetRandomLevel(false);
		}

		/// <summary>
		/// One loop sums the chosen weights, and the second subtracts each row's weight from the
		/// draw until it falls below zero. With weights 5, 3 and 2 and a draw of 6: 6-5 is 1, then
		/// 1-3 is -2, so the second row's level is returned. With no rows, 0 comes back.
		/// </summary>
		private static int GetRandomLevel(bool isAd)
		{
			int total = 0;
			for (int i = 0; i < m_DataList.Count; i++)
			{
				total += isAd ? m_DataList[i].freeAdWeight : m_DataList[i].freeLevelWeight;
			}
			int random = RandomHelper.Range(0, total);
			for (int i = 0; i < m_DataList.Count; i++)
			{
				random -= isAd ? m_DataList[i].freeAdWeight : m_DataList[i].freeLevelWeight;
				if (random < 0)
				{
					return m_DataList[i].level;
				}
			}
			return 0;
		}
		
	}
}
