/*
 * Row of a table with four level numbers, headed Level_high, Level_main, Level_Buy_Cash and
 * Level_Buy_Star; it has no id field of its own.
 */
using System.Collections.Generic;
using SydaTia.Game;
using Qarth;

namespace SydaTia.Game
{
	public class TDCannonUnlock
	{
		//构造函数
		public TDCannonUnlock()
		{
		}
		
		public void Reset()
		{
		}
		
		private EInt m_Level_high = 0;
		public int level_high { get { return m_Level_high; }}
		
		private EInt m_Level_main = 0;
		public int level_main { get { return m_Level_main; }}
		
		private EInt m_Level_Buy_Cash = 0;
		public int level_Buy_Cash { get { return m_Level_Buy_Cash; }}
		
		private EInt m_Level_Buy_Star = 0;
		public int level_Buy_Star { get { return m_Level_Buy_Star; }}

		//解析行
		public void ReadRow(DataStreamReader dataR ,int[] filedIndex)
		{
			int loopCount = 0;
            while ((loopCount = dataR.MoreFieldOnRow()) != -1)
            {
				// Switches on the member number mapped from the column, not on the column's place
				// in the file. Columns mapped outside 0 to 3 set nothing, and a field with no
				// column keeps 0.
				switch(filedIndex[loopCount])
                {
					case 0:
						m_Level_high = dataR.ReadInt();
						break;
					
					case 1:
						m_Level_main = dataR.ReadInt();
						break;
					
					case 2:
						m_Level_Buy_Cash = dataR.ReadInt();
						break;
					
					case 3:
						m_Level_Buy_Star = dataR.ReadInt();
						break;
					
					default:
						break;
                }
            }

		}

		/// <summary>
		/// Each key must equal the header text in the file, and each number the matching case in
		/// ReadRow.
		/// </summary>
		public static Dictionary<string, int> GetFieldHeadIndex()
		{
            Dictionary<string, int> stHeadIndex = new Dictionary<string, int>(4);

			stHeadIndex.Add("Level_high",0);
			stHeadIndex.Add("Level_main",1);
			stHeadIndex.Add("Level_Buy_Cash",2);
			stHeadIndex.Add("Level_Buy_Star",3);

			return stHeadIndex;
		}

	}
	
}
