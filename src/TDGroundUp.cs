/*
 * Holds one row of the groundUp table as int, float and string members, filled by ReadRow and
 * never changed afterwards. The field positions of a row reach the cases through filedIndex, which
 * carries the slot numbers GetFieldHeadIndex gives each column name. Reset does nothing here.
 */
using System.Collections.Generic;
using SydaTia.Game;
using Qarth;

namespace SydaTia.Game
{
	public class TDGroundUp
	{
		//构造函数
		public TDGroundUp()
		{
		}
		
		public void Reset()
		{
		}
		
		private EInt m_Id = 0;
		public int id { get { return m_Id; }}
		
		private string m_GroundName;
		public string groundName { get { return m_GroundName; }}
		
		private string m_GroundIcon;
		public string groundIcon { get { return m_GroundIcon; }}
		
		private EInt m_UnlockGem = 0;
		public int unlockGem { get { return m_UnlockGem; }}
		
		private EFloat m_MoneyRate = 0;
		public float moneyRate { get { return m_MoneyRate; }}
		
		private string m_GrassName;
		public string grassName { get { return m_GrassName; }}

		//解析行
		public void ReadRow(DataStreamReader dataR ,int[] filedIndex)
		{
			int loopCount = 0;
            while ((loopCount = dataR.MoreFieldOnRow()) != -1)
            {
				// If filedIndex[4] is 4, the fifth field is read as a float into m_MoneyRate.
				// Unmatched slots fall to default and read nothing here.
				switch(filedIndex[loopCount])
                {
					case 0:
						m_Id = dataR.ReadInt();
						break;
					
					case 1:
						m_GroundName = dataR.ReadString();
						break;
					
					case 2:
						m_GroundIcon = dataR.ReadString();
						break;
					
					case 3:
						m_UnlockGem = dataR.ReadInt();
						break;
					
					case 4:
						m_MoneyRate = dataR.ReadFloat();
						break;
					
					case 5:
						m_GrassName = dataR.ReadString();
						break;
					
					default:
						break;
                }
            }

		}

		public static Dictionary<string, int> GetFieldHeadIndex()
		{
            // Capacity 6 matches the six column names added below.
            Dictionary<string, int> stHeadIndex = new Dictionary<string, int>(6);

			stHeadIndex.Add("Id",0);
			stHeadIndex.Add("GroundName",1);
			stHeadIndex.Add("GroundIcon",2);
			stHeadIndex.Add("UnlockGem",3);
			stHeadIndex.Add("MoneyRate",4);
			stHeadIndex.Add("GrassName",5);

			return stHeadIndex;
		}

	}
	
}
