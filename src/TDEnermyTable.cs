/*
 * Loads the enermy table from bytes into a static dictionary keyed by id and a list that keeps
 * file order, and serves reads from them. Parse is also registered through the metadata object. It
 * builds one TDEnermy per row, adds it, then calls its Reset. Reload reruns Parse.
 */
using System.Collections.Generic;
using SydaTia.Game;
using Qarth;

namespace SydaTia.Game
{
	public static class TDEnermyTable
	{
		
		//行解析完成时回调
		private static void CompleteRowAdd(TDEnermy tdData)
		{
			
		}
		//  表格元数据
		private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "enermy");
		public  static TDTableMetaData metaData
		{
			get	{
				return m_MetaData;
			}
		}
			

		private static Dictionary<int, TDEnermy> m_DataCache = new Dictionary<int, TDEnermy>();
		private static List<TDEnermy> m_DataList = new List<TDEnermy>();
		//解析数据
	    public static void Parse(byte[] fileData)
	    {
            // Clearing first means a reparse never mixes old and new rows.
            m_DataCache.Clear();
		    m_DataList.Clear();
		
		    DataStreamReader dataR = new DataStreamReader(fileData);
		    int rowCount = dataR.GetRowCount();

		    int[] filedIndex = dataR.GetFieldIndex(TDEnermy.GetFieldHeadIndex());

		    for(int j= 0; j < rowCount; j++)
		    {
				TDEnermy tdData = new TDEnermy();
				tdData.ReadRow(dataR, filedIndex);

			    OnAddRow(tdData);
				tdData.Reset();
				CompleteRowAdd(tdData);
		    }

		    Log.i(string.Format("Parse Success TDEnermy"));
        }

        private static void OnAddRow(TDEnermy memberInstance)
		{
			// The id is the key. A second row with the same id is logged as an error and skipped,
			// so count and dataList reflect only the first.
			int key = memberInstance.id;
			if(m_DataCache.ContainsKey(key))
			{
				Log.e(string.Format("Invaild,  TDEnermyTable Id already exists {0}", key));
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
		public static List<TDEnermy> dataList
		{
			get
			{
				return m_DataList;
			}
		}
		public static TDEnermy GetData(int key)
		{
			// A missing key logs a warning and returns null, so callers must check the result.
			if(m_DataCache.ContainsKey(key))
			{
				return m_DataCache[key];
			}
			
			Log.w(string.Format("Can't find key {0} in TDEnermy", key));
			
			return null;
		}
		
	}
}
