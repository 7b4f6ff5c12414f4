/*
 * Loads the groundUp table from bytes into a static dictionary keyed by id plus a list in file
 * order, and answers lookups from them. Parse, also stored in the metadata object, rebuilds both
 * stores row by row with TDGroundUp.ReadRow. Reload just runs Parse again.
 */
using System.Collections.Generic;
using SydaTia.Game;
using Qarth;

namespace SydaTia.Game
{
	public static class TDGroundUpTable
	{
		
		//行解析完成时回调
		private static void CompleteRowAdd(TDGroundUp tdData)
		{
			
		}
		//  表格元数据
		private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "groundUp");
		public  static TDTableMetaData metaData
		{
			get	{
				return m_MetaData;
			}
		}
			

		private static Dictionary<int, TDGroundUp> m_DataCache = new Dictionary<int, TDGroundUp>();
		private static List<TDGroundUp> m_DataList = new List<TDGroundUp>();
		//解析数据
	    public static void Parse(byte[] fileData)
	    {
            // Without this clear a reparse would fail its duplicate check for every id already
            // loaded.
            m_DataCache.Clear();
		    m_DataList.Clear();
		
		    DataStreamReader dataR = new DataStreamReader(fileData);
		    int rowCount = dataR.GetRowCount();

		    int[] filedIndex = dataR.GetFieldIndex(TDGroundUp.GetFieldHeadIndex());

		    for(int j= 0; j < rowCount; j++)
		    {
				TDGroundUp tdData = new TDGroundUp();
				tdData.ReadRow(dataR, filedIndex);

			    OnAddRow(tdData);
				tdData.Reset();
				CompleteRowAdd(tdData);
		    }

		    Log.i(string.Format("Parse Success TDGroundUp"));
        }

        private static void OnAddRow(TDGroundUp memberInstance)
		{
			// The first row with a given id wins. Later rows with that id are logged and left out
			// of both stores.
			int key = memberInstance.id;
			if(m_DataCache.ContainsKey(key))
			{
				Log.e(string.Format("Invaild,  TDGroundUpTable Id already exists {0}", key));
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
		public static List<TDGroundUp> dataList
		{
			get
			{
				// Callers get the stored list itself, not a copy.
				return m_DataList;
			}
		}
		public static TDGroundUp GetData(int key)
		{
			if(m_DataCache.ContainsKey(key))
			{
				return m_DataCache[key];
			}
			
			// Logs a warning and returns null when the id is absent.
			Log.w(string.Format("Can't find key {0} in TDGroundUp", key));
			
			return null;
		}
		
	}
}
