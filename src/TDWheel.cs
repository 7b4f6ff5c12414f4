/*
 * Holds one wheel segment row: GetFieldHeadIndex numbers its five headers, and ReadRow copies each
 * column into the field its number picks, reading Id, Weight and Amount as ints and Handler and
 * Icon as strings.
 */
using System.Collections.Generic;
using SydaTia.Game;
using Qarth;

namespace SydaTia.Game
{
	public class TDWheel
	{
		//构造函数
		public TDWheel()
		{
		}
		
		public void Reset()
		{
		}
		
		private EInt m_Id = 0;
		public int id { get { return m_Id; }}
		
		private EInt m_Weight = 0;
		public int weight { get { return m_Weight; }}
		
		private string m_Handler;
		public string handler { get { return m_Handler; }}
		
		private EInt m_Amount = 0;
		public int amount { get { return m_Amount; }}
		
		private string m_Icon;
		public string icon { get { return m_Icon; }}

		//解析行
		public void ReadRow(DataStreamReader dataR ,int[] filedIndex)
		{
			int loopCount = 0;
            while ((loopCount = dataR.MoreFieldOnRow()) != -1)
            {
				// With filedIndex[1] equal to 3, the second column is read as an int into
				// m_Amount; numbers outside 0 to 4 fall to default and set nothing.
				switch(filedIndex[loopCount])
                {
					case 0:
						m_Id = dataR.ReadInt();
						break;
					
					case 1:
						m_Weight = dataR.ReadInt();
						break;
					
					case 2:
						m_Handler = dataR.ReadString();
						break;
					
					case 3:
						m_Amount = dataR.ReadInt();
						break;
					
					case 4:
						m_Icon = dataR.ReadString();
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
			stHeadIndex.Add("Weight",1);
			stHeadIndex.Add("Handler",2);
			stHeadIndex.Add("Amount",3);
			stHeadIndex.Add("Icon",4);

			return stHeadIndex;
		}

	}
	
}
