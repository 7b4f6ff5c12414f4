/*
 * Parses the vip table into a static dictionary by id and a list in file order, then answers
 * lookups; Parse clears both before reading, so Reload swaps in the new rows while the list object
 * itself stays the same.
 */
using System.Collections.Generic;
using SydaTia.Game;
using Qarth;

namespace SydaTia.Game
{
	public static class TDVipTable
	{
		
		//行解析完成时回调
		private static void CompleteRowAdd(TDVip tdData)
		{
			
		}
		//  表格元数据
		private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "vip");
		public  static TDTableMetaData metaData
		{
			get	{
				return m_MetaData;
			}
		}
			

		private static Dictionary<int, TDVip> m_DataCache = new Dictionary<int, TDVip>();
		private static List<TDVip> m_DataList = new List<TDVip>();
		//解析数据
	    public static void Parse(byte[] fileData)
	    {
            m_DataCache.Clear();
		    m_DataList.Clear();
		
		    DataStreamReader dataR = new DataStreamReader(fileData);
		    int rowCount = dataR.GetRowCount();

		    int[] filedIndex = dataR.GetFieldIndex(TDVip.GetFieldHeadIndex());

		    // Each row is added, reset and passed to CompleteRowAdd in that order; Reset and
		    // CompleteRowAdd have empty bodies.
		    for(int j= 0; j < rowCount; j++)
		    {
				TDVip tdData = new TDVip();
				tdData.ReadRow(dataR, filedIndex);

			    OnAddRow(tdData);
				tdData.Reset();
				CompleteRowAdd(tdData);
		    }

		    Log.i(string.Format("Parse Success TDVip"));
        }

        private static void OnAddRow(TDVip memberInstance)
		{
			int key = memberInstance.id;
			// Duplicate ids are logged and dropped, keeping the earliest row; rows with ids 1, 2,
			// 2 leave count at 2.
			if(m_DataCache.ContainsKey(key))
			{
				Log.e(string.Format("Invaild,  TDVipTable Id already exists {0}", key));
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
		public static List<TDVip> dataList
		{
			get
			{
				return m_DataList;
			}
		}
		public static TDVip GetData(int key)
		{
			if(m_DataCache.ContainsKey(key))
			{
				return m_DataCache[key];
			}
			
			Log.w(string.Format("Can't find key {0} in TDVip", key));
			
			return null;
		}
		
	}
}
