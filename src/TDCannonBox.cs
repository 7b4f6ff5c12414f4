/*
 * Row of the "cannonBox" table: an id, a plane level and two draw weights, filled by ReadRow field
 * by field from the current row of the reader.
 */
using System.Collections.Generic;
using SydaTia.Game;
using Qarth;

namespace SydaTia.Game
{
	public class TDCannonBox
	{
		//构造函数
		public TDCannonBox()
		{
		}
		
		public void Reset()
		{
		}
		
		private EInt m_Id = 0;
		public int id { get { return m_Id; }}
		
		private EInt m_Level = 0;
		public int level { get { return m_Level; }}
		
		private EInt m_FreeAdWeight = 0;
		public int freeAdWeight { get { return m_FreeAdWeight; }}
		
		private EInt m_FreeLevelWeight = 0;
		public int freeLevelWeight { get { return m_FreeLevelWeight; }}

		//解析行
		public void ReadRow(DataStreamReader dataR ,int[] filedIndex)
		{
			int loopCount = 0;
            while ((loopCount = dataR.MoreFieldOnRow()) != -1)
            {
				// The switch works on the member number mapped from the reader's column through
				// GetFieldHeadIndex, not on the column's place in the file. Mapped numbers other
				// than 0 to 3 set nothing.
				switch(filedIndex[loopCount])
                {
					case 0:
						m_Id = dataR.ReadInt();
						break;
					
					case 1:
						m_Level = dataR.ReadInt();
						break;
					
					case 2:
						m_FreeAdWeight = dataR.ReadInt();
						break;
					
					case 3:
						m_FreeLevelWeight = dataR.ReadInt();
						break;
					
					default:
						break;
                }
            }

		}

		/// <summary>
		/// Each key must equal a column head of the file, and its number must match a case in
		/// ReadRow.
		/// </summary>
		public static Dictionary<string, int> GetFieldHeadIndex()
		{
            Dictionary<string, int> stHeadIndex = new Dictionary<string, int>(4);

			stHeadIndex.Add("Id",0);
			stHeadIndex.Add("Level",1);
			stHeadIndex.Add("FreeAdWeight",2);
			stHeadIndex.Add("FreeLevelWeight",3);

			return stHeadIndex;
		}

	}
	
}
