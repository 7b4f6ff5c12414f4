/*
 * Holds one row of the vip table: GetFieldHeadIndex numbers its five headers, and ReadRow stores
 * each column in the field its number picks, reading Id as an int, the two percents as floats and
 * the two costs as strings.
 */
using System.Collections.Generic;
using SydaTia.Game;
using Qarth;

namespace SydaTia.Game
{
	public class TDVip
	{
		//构造函数
		public TDVip()
		{
		}
		
		public void Reset()
		{
		}
		
		private EInt m_Id = 0;
		public int id { get { return m_Id; }}
		
		private EFloat m_Money_Percent = 0;
		public float money_Percent { get { return m_Money_Percent; }}
		
		private EFloat m_ATK_Percent = 0;
		public float aTK_Percent { get { return m_ATK_Percent; }}
		
		private string m_Money_Cost;
		public string money_Cost { get { return m_Money_Cost; }}
		
		private string m_ATK_Cost;
		public string aTK_Cost { get { return m_ATK_Cost; }}

		//解析行
		public void ReadRow(DataStreamReader dataR ,int[] filedIndex)
		{
			int loopCount = 0;
            while ((loopCount = dataR.MoreFieldOnRow()) != -1)
            {
				// filedIndex maps column position to field number; a 2 at position 0 reads the
				// first column as a float into m_ATK_Percent, and unmapped numbers fall to
				// default.
				switch(filedIndex[loopCount])
                {
					case 0:
						m_Id = dataR.ReadInt();
						break;
					
					case 1:
						m_Money_Percent = dataR.ReadFloat();
						break;
					
					case 2:
						m_ATK_Percent = dataR.ReadFloat();
						break;
					
					case 3:
						m_Money_Cost = dataR.ReadString();
						break;
					
					case 4:
						m_ATK_Cost = dataR.ReadString();
						break;
					
					default:
						break;
                }
            }

		}

		public static Dictionary<string, int> GetFieldHeadIndex()
		{
            Dictionary<string, int> stHeadIndex = new Dictionary<string, int>(5);

			stHeadIndex.Add("Id",0);
			stHeadIndex.Add("Money_Percent",1);
			stHeadIndex.Add("ATK_Percent",2);
			stHeadIndex.Add("Money_Cost",3);
			stHeadIndex.Add("ATK_Cost",4);

			return stHeadIndex;
		}

	}
	
}
