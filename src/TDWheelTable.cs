/*
 * Keeps the wheel rows loaded from bytes in a static dictionary by id and a list in file order;
 * WheelPanel fetches a row through GetData with the id WheelMgr draws, then reads its handler and
 * amount.
 */
using System.Collections.Generic;
using SydaTia.Game;
using Qarth;

namespace SydaTia.Game
{
	public static class TDWheelTable
	{
		
		//行解析完成时回调
		private static void CompleteRowAdd(TDWheel tdData)
		{
			
		}
		//  表格元数据
		private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "wheel");
		public  static TDTableMetaData metaData
		{
			get	{
				return m_MetaData;
			}
		}
			

		private static Dictionary<int, TDWheel> m_DataCache = new Dictionary<int, TDWheel>();
		private static List<TDWheel> m_DataList = new List<TDWheel>();
		//解析数据
	    public static void Parse(byte[] fileData)
	    {
            m_DataCache.Clear();
		    m_DataList.Clear();
		
		    DataStreamReader dataR = new DataStreamReader(fileData);
		    int rowCount = dataR.GetRowCount();

		    int[] filedIndex = dataR.GetFieldIndex(TDWheel.GetFieldHeadIndex());

		    for(int j= 0; j < rowCount; j++)
		    {
				TDWheel tdData = new TDWheel();
				tdData.ReadRow(dataR, filedIndex);

			    OnAddRow(tdData);
				tdData.Reset();
				CompleteRowAdd(tdData);
		    }

		    Log.i(string.Format("Parse Success TDWheel"));
        }

        private static void OnAddRow(TDWheel memberInstance)
		{
			int key = memberInstance.id;
			// Only the first row per id is stored; later repeats are logged as errors and skipped,
			// keeping the dictionary and the list the same length.
			if(m_DataCache.ContainsKey(key))
			{
				Log.e(string.Format("Invaild,  TDWheelTable Id already exists {0}", key));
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
		public static List<TDWheel> dataList
		{
			get
			{
				return m_DataList;
			}
		}
		public static TDWheel GetData(int key)
		{
			// The key is looked up twice, once to test and once to read; a miss logs a warning and
			// returns null.
			if(m_DataCache.ContainsKey(key))
			{
				return m_DataCache[key];
			}
			
			Log.w(string.Format("Can't find key {0} in TDWheel", key));
			
			return null;
		}
		
	}
}
