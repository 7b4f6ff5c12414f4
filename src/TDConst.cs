/*
 * Row of the "const" table: an id and its value, both read as text.
 */
using System.Collections.Generic;
using SydaTia.Game;
using Qarth;

namespace SydaTia.Game
{
	public class TDConst
	{
		//构造函数
		public TDConst()
		{
		}
		
		public void Reset()
		{
		}
		
		private string m_Id;
		public string id { get { return m_Id; }}
		
		private string m_Value;
		public string value { get { return m_Value; }}

		//解析行
		public void ReadRow(DataStreamReader dataR ,int[] filedIndex)
		{
			int loopCount = 0;
            while ((loopCount = dataR.MoreFieldOnRow()) != -1)
            {
				// Only columns mapped to 0 and 1 are stored; other mapped numbers leave the row
				// unchanged.
				switch(filedIndex[loopCount])
                {
					case 0:
						m_Id = dataR.ReadString();
						break;
					
					case 1:
						m_Value = dataR.ReadString();
						break;
					
					default:
						break;
                }
            }

		}

		/// <summary>
		/// Keys match the file's header text, and numbers match ReadRow's cases.
		/// </summary>
		public static Dictionary<string, int> GetFieldHeadIndex()
		{
            Dictionary<string, int> stHeadIndex = new Dictionary<string, int>(2);

			stHeadIndex.Add("Id",0);
			stHeadIndex.Add("Value",1);

			return stHeadIndex;
		}

	}
	
}
