/*
 * Holds the "const" rows, keyed by their string id and kept in file order, rebuilt from scratch by
 * each Parse or Reload. A repeated id is logged, and only its first row is kept. QueryString looks
 * up a value by a ConstType name and gives an empty string when no row has it.
 */
using System.Collections.Generic;
using SydaTia.Game;
using Qarth;

namespace SydaTia.Game
{
	public static class TDConstTable
	{
		
		//行解析完成时回调
		private static void CompleteRowAdd(TDConst tdData)
		{
			
		}
		//  表格元数据
		private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "const");
		public  static TDTableMetaData metaData
		{
			get	{
				return m_MetaData;
			}
		}
			

		/// <summary>
		/// Keys compare as exact strings, so a row id must match its ConstType name letter for
		/// letter, case included.
		/// </summary>
		private static Dictionary<string, TDConst> m_DataCache = new Dictionary<string, TDConst>();
		private static List<TDConst> m_DataList = new List<TDConst>();
		//解析数据
	    public static void Parse(byte[] fileData)
	    {
            m_DataCache.Clear();
		    m_DataList.Clear();
		
		    DataStreamReader dataR = new DataStreamReader(fileData);
		    int rowCount = dataR.GetRowCount();

		    int[] filedIndex = dataR.GetFieldIndex(TDConst.GetFieldHeadIndex());

		    for(int j= 0; j < rowCount; j++)
		    {
				TDConst tdData = new TDConst();
				tdData.ReadRow(dataR, filedIndex);

			    OnAddRow(tdData);
				tdData.Reset();
				CompleteRowAdd(tdData);
		    }

		    Log.i(string.Format("Parse Success TDConst"));
        }

        private static void OnAddRow(TDConst memberInstance)
		{
			string key = memberInstance.id;
			if(m_DataCache.ContainsKey(key))
			{
				Log.e(string.Format("Invaild,  TDConstTable Id already exists {0}", key));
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
		public static List<TDConst> dataList
		{
			get
			{
				return m_DataList;
			}
		}
		public static TDConst GetData(string key)
		{
			if(m_DataCache.ContainsKey(key))
			{
				return m_DataCache[key];
			}
			
			Log.w(string.Format("Can't find key {0} in TDConst", key));
			
			return null;
		}

		/// <summary>
		/// The enum member's name is the key, as in SOUND_DEFAULT_BUTTON. A missing row also logs
		/// GetData's warning before the empty string is returned.
		/// </summary>
		public static string QueryString(ConstType key)
		{
			TDConst data = GetData(key.ToString());
			return data == null ? string.Empty : data.value;
		}
		
	}
}
