/*
 * Loads the CannonUnlock table from a byte buffer into two static stores: a dictionary keyed by
 * level_high and a list that keeps file order. Lookups are answered from these stores. Parse is
 * also handed to the table's metadata object; it rebuilds both stores one row at a time through
 * TDCannonUnlock.ReadRow, and Reload simply runs Parse again. Until a parse has run both stores
 * are empty, so count is 0 and GetData returns null.
 */
using System.Collections.Generic;
using SydaTia.Game;
using Qarth;

namespace SydaTia.Game
{
	public static class TDCannonUnlockTable
	{
		
		//行解析完成时回调
		private static void CompleteRowAdd(TDCannonUnlock tdData)
		{
			
		}
		//  表格元数据
		private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "CannonUnlock");
		public  static TDTableMetaData metaData
		{
			get	{
				return m_MetaData;
			}
		}
			

		private static Dictionary<int, TDCannonUnlock> m_DataCache = new Dictionary<int, TDCannonUnlock>();
		private static List<TDCannonUnlock> m_DataList = new List<TDCannonUnlock>();
		//解析数据
	    public static void Parse(byte[] fileData)
	    {
            // Both stores are emptied first, so a reparse replaces the earlier rows instead of
            // adding to them.
            m_DataCache.Clear();
		    m_DataList.Clear();
		
		    DataStreamReader dataR = new DataStreamReader(fileData);
		    int rowCount = dataR.GetRowCount();

		    int[] filedIndex = dataR.GetFieldIndex(TDCannonUnlock.GetFieldHeadIndex());

		    for(int j= 0; j < rowCount; j++)
		    {
				TDCannonUnlock tdData = new TDCannonUnlock();
				tdData.ReadRow(dataR, filedIndex);

			    OnAddRow(tdData);
				tdData.Reset();
				CompleteRowAdd(tdData);
		    }

		    Log.i(string.Format("Parse Success TDCannonUnlock"));
        }

        private static void OnAddRow(TDCannonUnlock memberInstance)
		{
			int key = memberInstance.level_high;
			// When a level_high repeats, the later row is logged and dropped. For example, keys 4,
			// 6, 4 give count 2 and a dataList of the rows for 4 and 6.
			if(m_DataCache.ContainsKey(key))
			{
				Log.e(string.Format("Invaild,  TDCannonUnlockTable Id already exists {0}", key));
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
		public static List<TDCannonUnlock> dataList
		{
			get
			{
				// The live list is returned rather than a copy, so changes made through it alter
				// the table until the next Parse.
				return m_DataList;
			}
		}
		public static TDCannonUnlock GetData(int key)
		{
			if(m_DataCache.ContainsKey(key))
			{
				return m_DataCache[key];
			}
			
			Log.w(string.Format("Can't find key {0} in TDCannonUnlock", key));
			
			return null;
		}
		
	}
}
