/*
 * Loads the grade table from bytes into a static dictionary keyed by id and a list that keeps file
 * order. Parse, which the metadata object also holds, creates a TDGrade per row, reads it, stores
 * it and then calls its Reset. That Reset call is what builds each row's list members. Reload
 * calls Parse again.
 */
using System.Collections.Generic;
using SydaTia.Game;
using Qarth;

namespace SydaTia.Game
{
	public static class TDGradeTable
	{
		
		//行解析完成时回调
		private static void CompleteRowAdd(TDGrade tdData)
		{
			
		}
		//  表格元数据
		private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "grade");
		public  static TDTableMetaData metaData
		{
			get	{
				return m_MetaData;
			}
		}
			

		private static Dictionary<int, TDGrade> m_DataCache = new Dictionary<int, TDGrade>();
		private static List<TDGrade> m_DataList = new List<TDGrade>();
		//解析数据
	    public static void Parse(byte[] fileData)
	    {
            // Both stores are cleared up front, so a reload fully replaces the previous data.
            m_DataCache.Clear();
		    m_DataList.Clear();
		
		    DataStreamReader dataR = new DataStreamReader(fileData);
		    int rowCount = dataR.GetRowCount();

		    int[] filedIndex = dataR.GetFieldIndex(TDGrade.GetFieldHeadIndex());

		    for(int j= 0; j < rowCount; j++)
		    {
				TDGrade tdData = new TDGrade();
				tdData.ReadRow(dataR, filedIndex);

			    OnAddRow(tdData);
				// Reset runs after OnAddRow on the same object, so the stored row gets its lists
				// too. A row dropped as a duplicate is reset as well but never stored.
				tdData.Reset();
				CompleteRowAdd(tdData);
		    }

		    Log.i(string.Format("Parse Success TDGrade"));
        }

        private static void OnAddRow(TDGrade memberInstance)
		{
			// A repeated id is logged and the later row skipped. For example, ids 1, 2, 2 leave
			// count at 2.
			int key = memberInstance.id;
			if(m_DataCache.ContainsKey(key))
			{
				Log.e(string.Format("Invaild,  TDGradeTable Id already exists {0}", key));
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
		public static List<TDGrade> dataList
		{
			get
			{
				return m_DataList;
			}
		}
		public static TDGrade GetData(int key)
		{
			if(m_DataCache.ContainsKey(key))
			{
				return m_DataCache[key];
			}
			
			// On a miss this returns null after a warning instead of throwing.
			Log.w(string.Format("Can't find key {0} in TDGrade", key));
			
			return null;
		}
		
	}
}
