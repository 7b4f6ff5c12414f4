/*
 * Holds one row of the grade table: numeric and string columns filled by ReadRow, plus four lists
 * derived from four of those strings. ReadRow only stores raw values. The lists stay null until
 * Reset runs, which TDGradeTable.Parse does right after the row is added to its stores. Slot
 * numbers in ReadRow must match the ones GetFieldHeadIndex assigns, since filedIndex carries them
 * from column names to cases.
 */
using System.Collections.Generic;
using SydaTia.Game;
using Qarth;

namespace SydaTia.Game
{
	public class TDGrade
	{
		//构造函数
		public TDGrade()
		{
		}
		
		/// <summary>
		/// Filled by Reset from the raw EnermyHp string.
		/// </summary>
		private List<string> m_LstGradeHp;
		public List<string> LstGradeHp { get { return m_LstGradeHp; }}
		
		private List<int> m_LstEnermyCount;
		public List<int> LstEnermyCount { get { return m_LstEnermyCount; }}
		
		/// <summary>
		/// Filled by Reset from the raw LevelHpRate string.
		/// </summary>
		private List<float> m_LstLevelSubHpRate;
		public List<float> LstLevelSubHpRate { get { return m_LstLevelSubHpRate; }}
		
		private List<int> m_LstTargetGoals;
		public List<int> LstTargetGoals { get { return m_LstTargetGoals; }}

		/// <summary>
		/// This must run after ReadRow, since it reads m_EnermyHp, m_EnermyCount, m_LevelHpRate and
		/// m_TargetGoals. Called earlier, it hands Helper null strings. Calling it again rebuilds
		/// all four lists from the current raw strings, with "#" given to Helper each time.
		/// </summary>
		public void Reset()
		{
			//解析列表数据
			m_LstGradeHp = Helper.String2ListString(m_EnermyHp, "#");
			m_LstEnermyCount = Helper.String2ListInt(m_EnermyCount, "#");
			m_LstLevelSubHpRate = Helper.String2ListFloat(m_LevelHpRate, "#");
			m_LstTargetGoals = Helper.String2ListInt(m_TargetGoals, "#");
		}
		
		
		private EInt m_Id = 0;
		public int id { get { return m_Id; }}
		
		private string m_IconName;
		public string iconName { get { return m_IconName; }}
		
		private string m_GradeName;
		public string gradeName { get { return m_GradeName; }}
		
		private string m_Decorate;
		public string decorate { get { return m_Decorate; }}
		
		/// <summary>
		/// Kept only as raw text. NeedExp, PiggyMaxCoin, Damge_Value and BossHp get no parsed form
		/// in this class, unlike the four columns Reset converts.
		/// </summary>
		private string m_NeedExp;
		public string needExp { get { return m_NeedExp; }}
		
		private EInt m_PiggyCost = 0;
		public int piggyCost { get { return m_PiggyCost; }}
		
		private string m_PiggyMaxCoin;
		public string piggyMaxCoin { get { return m_PiggyMaxCoin; }}
		
		private string m_Damge_Value;
		public string damge_Value { get { return m_Damge_Value; }}
		
		private string m_EnermyCount;
		public string enermyCount { get { return m_EnermyCount; }}
		
		private string m_EnermyHp;
		public string enermyHp { get { return m_EnermyHp; }}
		
		private string m_LevelHpRate;
		public string levelHpRate { get { return m_LevelHpRate; }}
		
		private string m_BossHp;
		public string bossHp { get { return m_BossHp; }}
		
		private string m_TargetGoals;
		public string targetGoals { get { return m_TargetGoals; }}
		
		private EInt m_DiamondTime = 0;
		public int diamondTime { get { return m_DiamondTime; }}
		
		private EFloat m_DiamondRate = 0;
		public float diamondRate { get { return m_DiamondRate; }}

		//解析行
		public void ReadRow(DataStreamReader dataR ,int[] filedIndex)
		{
			int loopCount = 0;
            while ((loopCount = dataR.MoreFieldOnRow()) != -1)
            {
				// If filedIndex[4] is 12, the fifth field is stored as text in m_TargetGoals. Its
				// list form appears only after Reset.
				switch(filedIndex[loopCount])
                {
					case 0:
						m_Id = dataR.ReadInt();
						break;
					
					case 1:
						m_IconName = dataR.ReadString();
						break;
					
					case 2:
						m_GradeName = dataR.ReadString();
						break;
					
					case 3:
						m_Decorate = dataR.ReadString();
						break;
					
					case 4:
						m_NeedExp = dataR.ReadString();
						break;
					
					case 5:
						m_PiggyCost = dataR.ReadInt();
						break;
					
					case 6:
						m_PiggyMaxCoin = dataR.ReadString();
						break;
					
					case 7:
						m_Damge_Value = dataR.ReadString();
						break;
					
					case 8:
						m_EnermyCount = dataR.ReadString();
						break;
					
					case 9:
						m_EnermyHp = dataR.ReadString();
						break;
					
					case 10:
						m_LevelHpRate = dataR.ReadString();
						break;
					
					case 11:
						m_BossHp = dataR.ReadString();
						break;
					
					case 12:
						m_TargetGoals = dataR.ReadString();
						break;
					
					case 13:
						m_DiamondTime = dataR.ReadInt();
						break;
					
					case 14:
						m_DiamondRate = dataR.ReadFloat();
						break;
					
					default:
						break;
                }
            }

		}

		public static Dictionary<string, int> GetFieldHeadIndex()
		{
            // Capacity 15 matches the fifteen column names added below, one per case in ReadRow.
            Dictionary<string, int> stHeadIndex = new Dictionary<string, int>(15);

			stHeadIndex.Add("Id",0);
			stHeadIndex.Add("IconName",1);
			stHeadIndex.Add("GradeName",2);
			stHeadIndex.Add("Decorate",3);
			stHeadIndex.Add("NeedExp",4);
			stHeadIndex.Add("PiggyCost",5);
			stHeadIndex.Add("PiggyMaxCoin",6);
			stHeadIndex.Add("Damge_Value",7);
			stHeadIndex.Add("EnermyCount",8);
			stHeadIndex.Add("EnermyHp",9);
			stHeadIndex.Add("LevelHpRate",10);
			stHeadIndex.Add("BossHp",11);
			stHeadIndex.Add("TargetGoals",12);
			stHeadIndex.Add("DiamondTime",13);
			stHeadIndex.Add("DiamondRate",14);

			return stHeadIndex;
		}

	}
	
}
