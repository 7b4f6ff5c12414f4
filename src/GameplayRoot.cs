/*
 * Shows the logo panel, loads the fifteen listed data tables in order, then calls
 * GameplayMgr.InitGameplay, which later closes the logo.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Qarth;

namespace SydaTia.Game
{
	/// <summary>
	/// The scene root: its start loads every table and starts the gameplay.
	/// </summary>
	public class GameplayRoot : MonoBehaviour
	{
		bool m_IsGame;

		void Start()
		{
			UIMgr.S.OpenPanel(UIID.LogoPanel);
			TDTableMetaData[] tables =
			{
				TDLanguageTable.metaData, TDConstTable.metaData, TDPlaneTable.metaData, TDCannonUnlockTable.metaData,
				TDUpgradeItemTable.metaData, TDGradeTable.metaData, TDLevelSubUpTable.metaData, TDGroundUpTable.metaData,
				TDFreeLevelUpTable.metaData, TDTaskTable.metaData, TDSignTable.metaData, TDVipTable.metaData,
				TDWheelTable.metaData, TDCannonBoxTable.metaData, TDEnermyTable.metaData,
			};
			for (int i = 0; i < tables.Length; i++)
			{
				tables[i].Load();
			}
			// Tables must be loaded first, because gameplay init reads TDConstTable and
			// TDLevelSubUpTable while setting sounds and filling pools.
			GameplayMgr.S.InitGameplay();
		}
	}
}
