/*
 * Holds the "plane" rows, keyed by id and kept in file order, rebuilt by each Parse; the first of
 * any repeated id is kept. Two helpers turn one plane's row into ratios for the shop's bars by
 * comparing it with the rest of the table.
 */
using System.Collections.Generic;
using SydaTia.Game;
using Qarth;

namespace SydaTia.Game
{
	public static class TDPlaneTable
	{
		
		//行解析完成时回调
		private static void CompleteRowAdd(TDPlane tdData)
		{
			
		}
		//  表格元数据
		private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "plane");
		public  static TDTableMetaData metaData
		{
			get	{
				return m_MetaData;
			}
		}
			

		private static Dictionary<int, TDPlane> m_DataCache = new Dictionary<int, TDPlane>();
		private static List<TDPlane> m_DataList = new List<TDPlane>();
		//解析数据
	    public static void Parse(byte[] fileData)
	    {
            m_DataCache.Clear();
		    m_DataList.Clear();
		
		    DataStreamReader dataR = new DataStreamReader(fileData);
		    int rowCount = dataR.GetRowCount();

		    int[] filedIndex = dataR.GetFieldIndex(TDPlane.GetFieldHeadIndex());

		    for(int j= 0; j < rowCount; j++)
		    {
				TDPlane tdData = new TDPlane();
				tdData.ReadRow(dataR, filedIndex);

			    OnAddRow(tdData);
				tdData.Reset();
				CompleteRowAdd(tdData);
		    }

		    Log.i(string.Format("Parse Success TDPlane"));
        }

        private static void OnAddRow(TDPlane memberInstance)
		{
			int key = memberInstance.id;
			if(m_DataCache.ContainsKey(key))
			{
				Log.e(string.Format("Invaild,  TDPlaneTable Id already exists {0}", key));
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
		public static List<TDPlane> dataList
		{
			get
			{
				return m_DataList;
			}
		}
		public static TDPlane GetData(int key)
		{
			if(m_DataCache.ContainsKey(key))
			{
				return m_DataCache[key];
			}
			
			Log.w(string.Format("Can't find key {0} in TDPlane", key));
			
			return null;
		}

		/// <summary>
		/// Speed bar of the shop: the quickest hit interval of the table over this plane's.
		/// </summary>
		public static float GetSpeedPercent(int key)
		{
			TDPlane data = GetData(key);
			float min = float.MaxValue;
			// Only positive intervals count toward the minimum, so rows with zero or negative
			// intervals never count as the quickest.
			for (int i = 0; i < m_DataList.Count; i++)
			{
				if (m_DataList[i].hitInterval > 0 && m_DataList[i].hitInterval < min)
				{
					min = m_DataList[i].hitInterval;
				}
			}
			// Divides the quickest interval by this plane's own. A quickest of 0.5 and a plane at
			// 2 give 0.25, and the quickest plane itself gives 1. An unknown id or a non-positive
			// interval gives 0.
			return data == null || data.hitInterval <= 0 ? 0 : min / data.hitInterval;
		}

		/// <summary>
		/// Power bar of the shop: this plane's weapon damage against the last plane's, in orders of
		/// magnitude.
		/// </summary>
		public static float GetPowerPercent(int key)
		{
			TDPlane data = GetData(key);
			if (data == null || m_DataList.Count == 0)
			{
				return 0;
			}
			// Damage is stored as text and parsed as a double. The reference is the last row in
			// file order, whatever its damage. Adding one before the log keeps zero damage at 0.
			double max = System.Math.Log10(double.Parse(m_DataList[m_DataList.Count - 1].weaponDmg) + 1);
			// If the last row's damage is 999999, its log is 6; a plane with 999 has a log of 3,
			// so the bar is 0.5.
			return (float)(System.Math.Log10(double.Parse(data.weaponDmg) + 1) / max);
		}
		
	}
}
