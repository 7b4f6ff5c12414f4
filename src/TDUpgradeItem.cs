/*
 * Holds one row of the upgrade-item table. GetFieldHeadIndex maps the thirteen column headers to
 * field numbers 0 to 12; the table class turns that into an array indexed by column position, and
 * ReadRow walks the row, reading Id and StarPrice as integers and every other column as a string.
 */
using System.Collections.Generic;
using SydaTia.Game;
using Qarth;

namespace SydaTia.Game
{
	public class TDUpgradeItem
	{
		//构造函数
		public TDUpgradeItem()
		{
		}
		
		public void Reset()
		{
		}
		
		private EInt m_Id = 0;
		public int id { get { return m_Id; }}
		
		private string m_Key;
		public string key { get { return m_Key; }}
		
		private string m_Belong;
		public string belong { get { return m_Belong; }}
		
		private string m_Handler;
		public string handler { get { return m_Handler; }}
		
		private string m_ButtonUpdater;
		public string buttonUpdater { get { return m_ButtonUpdater; }}
		
		private string m_Icon;
		public string icon { get { return m_Icon; }}
		
		/// <summary>
		/// InitPrice and PriceRate are kept as raw strings; turning them into numbers is left to
		/// the code that reads them.
		/// </summary>
		private string m_InitPrice;
		public string initPrice { get { return m_InitPrice; }}
		
		private string m_PriceRate;
		public string priceRate { get { return m_PriceRate; }}
		
		private EInt m_StarPrice = 0;
		public int starPrice { get { return m_StarPrice; }}
		
		private string m_FightValue;
		public string fightValue { get { return m_FightValue; }}
		
		private string m_CannonName;
		public string cannonName { get { return m_CannonName; }}
		
		private string m_Des;
		public string des { get { return m_Des; }}
		
		private string m_SubDes;
		public string subDes { get { return m_SubDes; }}

		//解析行
		public void ReadRow(DataStreamReader dataR ,int[] filedIndex)
		{
			int loopCount = 0;
            // MoreFieldOnRow returns the next column position, or -1 at the end of the row, so
            // fields whose columns are not reached keep 0 or null.
            while ((loopCount = dataR.MoreFieldOnRow()) != -1)
            {
				// A column whose mapped number is outside 0 to 12 falls to default and sets no
				// field; with filedIndex[2] equal to 8, the third column is read as an int into
				// m_StarPrice.
				switch(filedIndex[loopCount])
                {
					case 0:
						m_Id = dataR.ReadInt();
						break;
					
					case 1:
						m_Key = dataR.ReadString();
						break;
					
					case 2:
						m_Belong = dataR.ReadString();
						break;
					
					case 3:
						m_Handler = dataR.ReadString();
						break;
					
					case 4:
						m_ButtonUpdater = dataR.ReadString();
						break;
					
					case 5:
						m_Icon = dataR.ReadString();
						break;
					
					case 6:
						m_InitPrice = dataR.ReadString();
						break;
					
					case 7:
						m_PriceRate = dataR.ReadString();
						break;
					
					case 8:
						m_StarPrice = dataR.ReadInt();
						break;
					
					case 9:
						m_FightValue = dataR.ReadString();
						break;
					
					case 10:
						m_CannonName = dataR.ReadString();
						break;
					
					case 11:
						m_Des = dataR.ReadString();
						break;
					
					case 12:
						m_SubDes = dataR.ReadString();
						break;
					
					default:
						break;
                }
            }

		}

		public static Dictionary<string, int> GetFieldHeadIndex()
		{
            // The capacity of 13 matches the thirteen headers; listing a header twice would make
            // Add throw.
            Dictionary<string, int> stHeadIndex = new Dictionary<string, int>(13);

			stHeadIndex.Add("Id",0);
			stHeadIndex.Add("Key",1);
			stHeadIndex.Add("Belong",2);
			stHeadIndex.Add("Handler",3);
			stHeadIndex.Add("ButtonUpdater",4);
			stHeadIndex.Add("Icon",5);
			stHeadIndex.Add("InitPrice",6);
			stHeadIndex.Add("PriceRate",7);
			stHeadIndex.Add("StarPrice",8);
			stHeadIndex.Add("FightValue",9);
			stHeadIndex.Add("CannonName",10);
			stHeadIndex.Add("Des",11);
			stHeadIndex.Add("SubDes",12);

			return stHeadIndex;
		}

	}
	
}
