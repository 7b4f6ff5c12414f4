/*
 * Holds one row of the levelSubUp table, mostly as raw strings plus a few ints, filled by ReadRow.
 * Each field position is turned into a slot through filedIndex. The slot then picks the member and
 * the read type. These slots are the numbers GetFieldHeadIndex assigns to column names, so a new
 * column needs an entry there and a matching case here. Reset does nothing here.
 */
using System.Collections.Generic;
using SydaTia.Game;
using Qarth;

namespace SydaTia.Game
{
	public class TDLevelSubUp
	{
		//构造函数
		public TDLevelSubUp()
		{
		}
		
		public void Reset()
		{
		}
		
		/// <summary>
		/// A member whose column is missing from a row keeps its initial value: the value set from
		/// 0 for EInt members, and null for strings.
		/// </summary>
		private EInt m_Id = 0;
		public int id { get { return m_Id; }}
		
		private string m_NeedExp;
		public string needExp { get { return m_NeedExp; }}
		
		private string m_GrassName;
		public string grassName { get { return m_GrassName; }}
		
		private string m_GrassIcon;
		public string grassIcon { get { return m_GrassIcon; }}
		
		private string m_GrassHp;
		public string grassHp { get { return m_GrassHp; }}
		
		private string m_GrassDesName;
		public string grassDesName { get { return m_GrassDesName; }}
		
		/// <summary>
		/// Read with ReadInt and exposed as an int rather than a bool.
		/// </summary>
		private EInt m_IsRotate = 0;
		public int isRotate { get { return m_IsRotate; }}
		
		private EInt m_DiamondTime = 0;
		public int diamondTime { get { return m_DiamondTime; }}
		
		/// <summary>
		/// Seconds the boss mode gives to cut the whole lawn.
		/// </summary>
		private EInt m_BpssTime = 0;
		public int bpssTime { get { return m_BpssTime; }}

		//解析行
		public void ReadRow(DataStreamReader dataR ,int[] filedIndex)
		{
			int loopCount = 0;
            while ((loopCount = dataR.MoreFieldOnRow()) != -1)
            {
				// If filedIndex[0] is 8, the first field of the row lands in m_BpssTime. A slot
				// above 8 sets nothing.
				switch(filedIndex[loopCount])
                {
					case 0:
						m_Id = dataR.ReadInt();
						break;
					
					case 1:
						m_NeedExp = dataR.ReadString();
						break;
					
					case 2:
						m_GrassName = dataR.ReadString();
						break;
					
					case 3:
						m_GrassIcon = dataR.ReadString();
						break;
					
					case 4:
						m_GrassHp = dataR.ReadString();
						break;
					
					case 5:
						m_GrassDesName = dataR.ReadString();
						break;
					
					case 6:
						m_IsRotate = dataR.ReadInt();
						break;
					
					case 7:
						m_DiamondTime = dataR.ReadInt();
						break;
					
					case 8:
						m_BpssTime = dataR.ReadInt();
						break;
					
					default:
						break;
                }
            }

		}

		public static Dictionary<string, int> GetFieldHeadIndex()
		{
            // Capacity 9 matches the nine column names below.
            Dictionary<string, int> stHeadIndex = new Dictionary<string, int>(9);

			stHeadIndex.Add("Id",0);
			stHeadIndex.Add("NeedExp",1);
			stHeadIndex.Add("GrassName",2);
			stHeadIndex.Add("GrassIcon",3);
			stHeadIndex.Add("GrassHp",4);
			stHeadIndex.Add("GrassDesName",5);
			stHeadIndex.Add("IsRotate",6);
			stHeadIndex.Add("DiamondTime",7);
			stHeadIndex.Add("BpssTime",8);

			return stHeadIndex;
		}

	}
	
}
