/*
 * Holds one row of the freeLevelUp table as three int values filled by ReadRow. In ReadRow,
 * filedIndex maps each field position to the slot that GetFieldHeadIndex gives its column name.
 * Reset does nothing here.
 */
using System.Collections.Generic;
using SydaTia.Game;
using Qarth;

namespace SydaTia.Game
{
	public class TDFreeLevelUp
	{
		//构造函数
		public TDFreeLevelUp()
		{
		}
		
		public void Reset()
		{
		}
		
		private EInt m_Minus_level = 0;
		public int minus_level { get { return m_Minus_level; }}
		
		private EInt m_Added_level = 0;
		public int added_level { get { return m_Added_level; }}
		
		private EInt m_Rate = 0;
		public int rate { get { return m_Rate; }}

		//解析行
		public void ReadRow(DataStreamReader dataR ,int[] filedIndex)
		{
			int loopCount = 0;
            while ((loopCount = dataR.MoreFieldOnRow()) != -1)
            {
				// If filedIndex[1] is 2, the second field goes to m_Rate. Slots outside 0 to 2 set
				// nothing.
				switch(filedIndex[loopCount])
                {
					case 0:
						m_Minus_level = dataR.ReadInt();
						break;
					
					case 1:
						m_Added_level = dataR.ReadInt();
						break;
					
					case 2:
						m_Rate = dataR.ReadInt();
						break;
					
					default:
						break;
                }
            }

		}

		public static Dictionary<string, int> GetFieldHeadIndex()
		{
            Dictionary<string, int> stHeadIndex = new Dictionary<string, int>(3);

			stHeadIndex.Add("Minus_level",0);
			stHeadIndex.Add("Added_level",1);
			stHeadIndex.Add("Rate",2);

			return stHeadIndex;
		}

	}
	
}
