/*
 * Holds one row of the plane table: an int id, two floats and several raw strings, filled by
 * ReadRow and read-only afterwards. ReadRow uses filedIndex to map each field position of the
 * current row to a slot number. That slot selects the member and whether it is read as an int,
 * float or string. GetFieldHeadIndex defines the same slot numbers by column name, so the two must
 * stay in step. Reset does nothing here.
 */
using System.Collections.Generic;
using SydaTia.Game;
using Qarth;

namespace SydaTia.Game
{
	public class TDPlane
	{
		//构造函数
		public TDPlane()
		{
		}
		
		public void Reset()
		{
		}
		
		private EInt m_Id = 0;
		public int id { get { return m_Id; }}
		
		private string m_IconName;
		public string iconName { get { return m_IconName; }}
		
		/// <summary>
		/// Kept as raw text, as are WeaponDmg and WeaponDps. No parsed form is built from them in
		/// this class.
		/// </summary>
		private string m_Dmg;
		public string dmg { get { return m_Dmg; }}
		
		private EFloat m_HitInterval = 0;
		public float hitInterval { get { return m_HitInterval; }}
		
		private EFloat m_Dps = 0;
		public float dps { get { return m_Dps; }}
		
		private string m_BullectIcon;
		public string bullectIcon { get { return m_BullectIcon; }}
		
		private string m_PrefabName;
		public string prefabName { get { return m_PrefabName; }}
		
		private string m_TexName;
		public string texName { get { return m_TexName; }}
		
		private string m_WeaponDmg;
		public string weaponDmg { get { return m_WeaponDmg; }}
		
		private string m_WeaponDps;
		public string weaponDps { get { return m_WeaponDps; }}

		//解析行
		public void ReadRow(DataStreamReader dataR ,int[] filedIndex)
		{
			int loopCount = 0;
            while ((loopCount = dataR.MoreFieldOnRow()) != -1)
            {
				// If filedIndex[3] is 4, the fourth field is read as a float into m_Dps. Slots
				// outside 0 to 9 fall to default and set nothing.
				switch(filedIndex[loopCount])
                {
					case 0:
						m_Id = dataR.ReadInt();
						break;
					
					case 1:
						m_IconName = dataR.ReadString();
						break;
					
					case 2:
						m_Dmg = dataR.ReadString();
						break;
					
					case 3:
						m_HitInterval = dataR.ReadFloat();
						break;
					
					case 4:
						m_Dps = dataR.ReadFloat();
						break;
					
					case 5:
						m_BullectIcon = dataR.ReadString();
						break;
					
					case 6:
						m_PrefabName = dataR.ReadString();
						break;
					
					case 7:
						m_TexName = dataR.ReadString();
						break;
					
					case 8:
						m_WeaponDmg = dataR.ReadString();
						break;
					
					case 9:
						m_WeaponDps = dataR.ReadString();
						break;
					
					default:
						break;
                }
            }

		}

		public static Dictionary<string, int> GetFieldHeadIndex()
		{
            // Capacity 10 matches the ten column names added below, one per case in ReadRow.
            Dictionary<string, int> stHeadIndex = new Dictionary<string, int>(10);

			stHeadIndex.Add("Id",0);
			stHeadIndex.Add("IconName",1);
			stHeadIndex.Add("Dmg",2);
			stHeadIndex.Add("HitInterval",3);
			stHeadIndex.Add("Dps",4);
			stHeadIndex.Add("BullectIcon",5);
			stHeadIndex.Add("PrefabName",6);
			stHeadIndex.Add("TexName",7);
			stHeadIndex.Add("WeaponDmg",8);
			stHeadIndex.Add("WeaponDps",9);

			return stHeadIndex;
		}

	}
	
}
