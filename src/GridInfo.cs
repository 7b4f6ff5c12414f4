/*
 * Saved record of one grid slot's type, id and level. Changes mark data dirty, and UpdateInfo
 * notifies each callback added through RegistAction.
 */
using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
    [System.Serializable]
    public class GridInfo : DataDirtyHandler
    {
        public int type;
        public int id;
        public int level;

        public GridInfo()
        {

        }

        public void SetGrid(int gridId, int gridType)
        {
            id = gridId;
            type = gridType;
            SetDataDirty();
        }

        System.Action m_UpdateInfo;
        public void RegistAction(System.Action customUpdateInfo)
        {
            // Callbacks accumulate, so adding the same one twice makes it run twice per update.
            m_UpdateInfo += customUpdateInfo;
        }

        public void UpdateInfo(int targetLevel)
        {
            level = targetLevel;
            SetDataDirty();
            if (m_UpdateInfo != null)
            {
                m_UpdateInfo();
            }
        }
    }
}
