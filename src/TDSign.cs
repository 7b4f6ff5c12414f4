/*
 * Row of the "sign" table: an id, a day's description text, a reward amount and an icon name, read
 * by ReadRow from whichever columns the header map names.
 */
using System.Collections.Generic;
using SydaTia.Game;
using Qarth;

namespace SydaTia.Game
{
	public class TDSign
	{
		//构造函数
		public TDSign()
		{
		}
		
		public void Reset()
		{
		}
		
		private EInt m_Id = 0;
		public int id { get { return m_Id; }}
		
		private string m_DayDes;
		public string dayDes { get { return m_DayDes; }}
		
		private EInt m_AmountReward = 0;
		public int amountReward { get { return m_AmountReward; }}
		
		private string m_Icon;
		public string icon { get { return m_Icon; }}

		//解析行
		public void ReadRow(DataStreamReader dataR ,int[] filedIndex)
		{
			int loopCount = 0;
            while ((loopCount = dataR.MoreFieldOnRow()) != -1)
            {
				// Each case uses the read call that fits its field: ints for 0 and 2, strings for
				// 1 and 3.
				switch(filedIndex[loopCount])
                {
					case 0:
						m_Id = dataR.ReadInt();
						break;
					
					case 1:
						m_DayDes = dataR.ReadString();
						break;
					
					case 2:
						m_AmountReward = dataR.ReadInt();
						break;
					
					case 3:
						m_Icon = dataR.ReadString();
						break;
					
					default:
						break;
                }
            }

		}

		/// <summary>
		/// Header texts must equal the file's column heads, and the numbers must match ReadRow's
		/// cases.
		/// </summary>
		public static Dictionary<string, int> GetFieldHeadIndex()
		{
            Dictionary<string, int> stHeadIndex = new Dictionary<string, int>(4);

			stHeadIndex.Add("Id",0);
			stHeadIndex.Add("DayDes",1);
			stHeadIndex.Add("AmountReward",2);
			stHeadIndex.Add("Icon",3);

			return stHeadIndex;
		}

	}
	
}
