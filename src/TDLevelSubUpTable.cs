using System.Collections.Generic;
using SydaTia.Game;
using Qarth;

namespace SydaTia.Game
{
	/// <summary>
	/// Loads the levelSubUp table from bytes into a static dictionary keyed by id and a list in
	/// file order. Parse, also kept by the metadata object, clears both stores, reads every row
	/// through TDLevelSubUp.ReadRow and adds each new id once. Reload calls Parse again.
	/// </summary>
	public static class TDLevelSubUpTable
	{
		
		//行解析完成时回调
		private static void CompleteRowAdd(TDLevelSubUp tdData)
		{
			
		}
		//  表格元数据
		private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "levelSubUp");
		public  static TDTableMetaData metaData
		{
			get	{
				return m_MetaData;
			}
		}
			

		private static Dictionary<int, TDLevelSubUp> m_DataCache = new Dictionary<int, TDLevelSubUp>();
		private static List<TDLevelSubUp> m_DataList = new List<TDLevelSubUp>();
		//解析数据
	    public static void Parse(byte[] fileData)
	    {
            // Both stores are reset first, so a Reload replaces every earlier row.
            m_DataCache.Clear();
		    m_DataList.Clear();
		
		    DataStreamReader dataR = new DataStreamReader(fileData);
		    int rowCount = dataR.GetRowCount();

		    int[] filedIndex = dataR.GetFieldIndex(TDLevelSubUp.GetFieldHeadIndex());

		    for(int j= 0; j < rowCount; j++)
		    {
				TDLevelSubUp tdData = new TDLevelSubUp();
				tdData.ReadRow(dataR, filedIndex);

			    OnAddRow(tdData);
				tdData.Reset();
				CompleteRowAdd(tdData);
		    }

		    Log.i(string.Format("Parse Success TDLevelSubUp"));
        }

        private static void OnAddRow(TDLevelSubUp memberInstance)
		{
			// Keyed by id. A duplicate id is reported with Log.e and that row never reaches
			// dataList or GetData.
			int key = memberInstance.id;
			if(m_DataCache.ContainsKey(key))
			{
				Log.e(string.Format("Invaild,  TDLevelSubUpTable Id already exists {0}", key));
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
				// Equals dataList's length, since a row enters both stores or neither.
				return m_DataCache.Count;
			}
		}
		public static List<TDLevelSubUp> dataList
		{
			get
			{
				return m_DataList;
			}
		}
		public static TDLevelSubUp GetData(int key)
		{
			if(m_DataCache.ContainsKey(key))
			{
				return m_DataCache[key];
			}
			
			// A miss logs a warning and yields null.
			Log.w(string.Format("Can't find key {0} in TDLevelSubUp", key));
			
			return null;
		}
		
	}
}
