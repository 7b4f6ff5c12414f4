/*
 * Holds one row of the enermy table as read-only values and fills them from a DataStreamReader.
 * ReadRow walks the fields of the current row and uses filedIndex to turn each field position into
 * a slot number. That slot picks which member is set and whether it is read as an int or a float.
 * The slots are the numbers GetFieldHeadIndex assigns to column names, so both tables must change
 * together.
 */
using System.Collections.Generic;
using SydaTia.Game;
using Qarth;

namespace SydaTia.Game
{
	public class TDEnermy
	{
		//构造函数
		public TDEnermy()
		{
		}
		
		public void Reset()
		{
		}
		
		private EInt m_Id = 0;
		public int id { get { return m_Id; }}
		
		private EInt m_ReleaseCount = 0;
		public int releaseCount { get { return m_ReleaseCount; }}
		
		private EInt m_MoveTime = 0;
		public int moveTime { get { return m_MoveTime; }}
		
		private EInt m_Hit = 0;
		public int hit { get { return m_Hit; }}
		
		private EInt m_TotalHit = 0;
		public int totalHit { get { return m_TotalHit; }}
		
		private EInt m_SpawningHit = 0;
		public int spawningHit { get { return m_SpawningHit; }}
		
		private EInt m_FullHit = 0;
		public int fullHit { get { return m_FullHit; }}
		
		private EFloat m_Size = 0;
		public float size { get { return m_Size; }}

		//解析行
		public void ReadRow(DataStreamReader dataR ,int[] filedIndex)
		{
			// MoreFieldOnRow gives the position of the next field, or -1 once the row is done. For
			// example, if filedIndex[2] is 7, the third field is read as a float into m_Size.
			int loopCount = 0;
            while ((loopCount = dataR.MoreFieldOnRow()) != -1)
            {
				switch(filedIndex[loopCount])
                {
					case 0:
						m_Id = dataR.ReadInt();
						break;
					
					case 1:
						m_ReleaseCount = dataR.ReadInt();
						break;
					
					case 2:
						m_MoveTime = dataR.ReadInt();
						break;
					
					case 3:
						m_Hit = dataR.ReadInt();
						break;
					
					case 4:
						m_TotalHit = dataR.ReadInt();
						break;
					
					case 5:
						m_SpawningHit = dataR.ReadInt();
						break;
					
					case 6:
						m_FullHit = dataR.ReadInt();
						break;
					
					case 7:
						m_Size = dataR.ReadFloat();
						break;
					
					// A slot outside 0 to 7 sets nothing, and a member whose column never appears
					// keeps the value it was given from 0.
					default:
						break;
                }
            }

		}

		public static Dictionary<string, int> GetFieldHeadIndex()
		{
            Dictionary<string, int> stHeadIndex = new Dictionary<string, int>(8);

			stHeadIndex.Add("Id",0);
			stHeadIndex.Add("ReleaseCount",1);
			stHeadIndex.Add("MoveTime",2);
			stHeadIndex.Add("Hit",3);
			stHeadIndex.Add("TotalHit",4);
			stHeadIndex.Add("SpawningHit",5);
			stHeadIndex.Add("FullHit",6);
			stHeadIndex.Add("Size",7);

			return stHeadIndex;
		}

	}
	
}
