/*
 * Keeps the task rows in memory twice, in a dictionary keyed by id and in a list in file order.
 * Parse rebuilds both from raw bytes through TDTask.ReadRow, and OnAddRow adds to both together,
 * so count, dataList and GetData see the same rows.
 */
using System.Collections.Generic;
using SydaTia.Game;
using Qarth;

namespace SydaTia.Game
{
	public static class TDTaskTable
	{
		
		//行解析完成时回调
		private static void CompleteRowAdd(TDTask tdData)
		{
			
		}
		//  表格元数据
		private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "task");
		public  static TDTableMetaData metaData
		{
			get	{
				return m_MetaData;
			}
		}
			

		private static Dictionary<int, TDTask> m_DataCache = new Dictionary<int, TDTask>();
		private static List<TDTask> m_DataList = new List<TDTask>();
		//解析数据
	    public static void Parse(byte[] fileData)
	    {
            // Clearing the existing collections instead of making new ones means a list taken from
            // dataList before a Reload holds the new rows afterwards.
            m_DataCache.Clear();
		    m_DataList.Clear();
		
		    DataStreamReader dataR = new DataStreamReader(fileData);
		    int rowCount = dataR.GetRowCount();

		    int[] filedIndex = dataR.GetFieldIndex(TDTask.GetFieldHeadIndex());

		    for(int j= 0; j < rowCount; j++)
		    {
				TDTask tdData = new TDTask();
				tdData.ReadRow(dataR, filedIndex);

			    OnAddRow(tdData);
				tdData.Reset();
				CompleteRowAdd(tdData);
		    }

		    Log.i(string.Format("Parse Success TDTask"));
        }

        private static void OnAddRow(TDTask memberInstance)
		{
			int key = memberInstance.id;
			// A repeated id keeps the first row; the later one is logged and left out of both
			// collections, so rows with ids 3, 3 give count 1.
			if(m_DataCache.ContainsKey(key))
			{
				Log.e(string.Format("Invaild,  TDTaskTable Id already exists {0}", key));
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
		public static List<TDTask> dataList
		{
			get
			{
				return m_DataList;
			}
		}
		public static TDTask GetData(int key)
		{
			if(m_DataCache.ContainsKey(key))
			{
				return m_DataCache[key];
			}
			
			Log.w(string.Format("Can't find key {0} in TDTask", key));
			
			return null;
		}

		/// <summary>
		/// Every task of the table is a daily one, keyed by id.
		/// </summary>
		public static Dictionary<int, TDTask> GetDicDaily
		{
			get
			{
				return m_DataCache;
			}
		}
		
	}
}
