/*
 * Loads the freeLevelUp table from bytes into a static dictionary keyed by minus_level plus a list
 * in file order. Parse is also passed to the metadata object. It clears both stores, reads each
 * row through TDFreeLevelUp.ReadRow and adds it. Reload is the same call under another name.
 */
using System.Collections.Generic;
using SydaTia.Game;
using Qarth;

namespace SydaTia.Game
{
	public static class TDFreeLevelUpTable
	{
		
		//行解析完成时回调
		private static void CompleteRowAdd(TDFreeLevelUp tdData)
		{
			
		}
		//  表格元数据
		private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "freeLevelUp");
		public  static TDTableMetaData metaData
		{
			get	{
				return m_MetaData;
			}
		}
			

		private static Dictionary<int, TDFreeLevelUp> m_DataCache = new Dictionary<int, TDFreeLevelUp>();
		private static List<TDFreeLevelUp> m_DataList = new List<TDFreeLevelUp>();
		//解析数据
	    public static void Parse(byte[] fileData)
	    {
            // Emptying both stores before reading keeps a Reload from leaving stale rows behind.
            m_DataCache.Clear();
		    m_DataList.Clear();
		
		    DataStreamReader dataR = new DataStreamReader(fileData);
		    int rowCount = dataR.GetRowCount();

		    int[] filedIndex = dataR.GetFieldIndex(TDFreeLevelUp.GetFieldHeadIndex());

		    for(int j= 0; j < rowCount; j++)
		    {
				TDFreeLevelUp tdData = new TDFreeLevelUp();
				tdData.ReadRow(dataR, filedIndex);

			    OnAddRow(tdData);
				tdData.Reset();
				CompleteRowAdd(tdData);
		    }

		    Log.i(string.Format("Parse Success TDFreeLevelUp"));
        }

        private static void OnAddRow(TDFreeLevelUp memberInstance)
		{
			// Rows are keyed by minus_level, not by an id column. Two rows with minus_level 1 keep
			// only the first, and the second is logged as an error.
			int key = memberInstance.minus_level;
			if(m_DataCache.ContainsKey(key))
			{
				Log.e(string.Format("Invaild,  TDFreeLevelUpTable Id already exists {0}", key));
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
				// This counts dictionary entries. It always equals dataList's length, because
				// OnAddRow adds to both stores or to neither.
				return m_DataCache.Count;
			}
		}
		public static List<TDFreeLevelUp> dataList
		{
			get
			{
				return m_DataList;
			}
		}
		public static TDFreeLevelUp GetData(int key)
		{
			if(m_DataCache.ContainsKey(key))
			{
				return m_DataCache[key];
			}
			
			Log.w(string.Format("Can't find key {0} in TDFreeLevelUp", key));
			
			return null;
		}
		
	}
}
