/*
 * Holds one row of the task table and fills itself from a DataStreamReader. GetFieldHeadIndex
 * gives each column header a field number, the table class turns that into an array indexed by
 * column position, and ReadRow walks the row and stores each value in the field that number picks.
 */
using System.Collections.Generic;
using SydaTia.Game;
using Qarth;

namespace SydaTia.Game
{
	public class TDTask
	{
		//构造函数
		public TDTask()
		{
		}
		
		public void Reset()
		{
		}
		
		private EInt m_Id = 0;
		public int id { get { return m_Id; }}
		
		private string m_Des;
		public string des { get { return m_Des; }}
		
		private string m_Handler;
		public string handler { get { return m_Handler; }}
		
		private string m_QuestGoal;
		public string questGoal { get { return m_QuestGoal; }}
		
		private string m_RewardType;
		public string rewardType { get { return m_RewardType; }}
		
		private string m_RewardValue;
		public string rewardValue { get { return m_RewardValue; }}
		
		private EInt m_NeedNew = 0;
		public int needNew { get { return m_NeedNew; }}

		//解析行
		public void ReadRow(DataStreamReader dataR ,int[] filedIndex)
		{
			int loopCount = 0;
            // MoreFieldOnRow gives the position of the next column, or -1 once the row is used up;
            // fields whose columns are never reached keep 0 or null.
            while ((loopCount = dataR.MoreFieldOnRow()) != -1)
            {
				// filedIndex turns a column position into a field number: if filedIndex[0] is 1,
				// the first column goes to m_Des.
				switch(filedIndex[loopCount])
                {
					case 0:
						m_Id = dataR.ReadInt();
						break;
					
					case 1:
						m_Des = dataR.ReadString();
						break;
					
					case 2:
						m_Handler = dataR.ReadString();
						break;
					
					case 3:
						m_QuestGoal = dataR.ReadString();
						break;
					
					case 4:
						m_RewardType = dataR.ReadString();
						break;
					
					case 5:
						m_RewardValue = dataR.ReadString();
						break;
					
					case 6:
						m_NeedNew = dataR.ReadInt();
						break;
					
					default:
						break;
                }
            }

		}

		public static Dictionary<string, int> GetFieldHeadIndex()
		{
            Dictionary<string, int> stHeadIndex = new Dictionary<string, int>(7);

			stHeadIndex.Add("Id",0);
			stHeadIndex.Add("Des",1);
			stHeadIndex.Add("Handler",2);
			stHeadIndex.Add("QuestGoal",3);
			stHeadIndex.Add("RewardType",4);
			stHeadIndex.Add("RewardValue",5);
			stHeadIndex.Add("NeedNew",6);

			return stHeadIndex;
		}

	}
	
}
