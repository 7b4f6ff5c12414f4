/*
 * Renders one level cell, showing its grass icon and marking it as reached.
 */
using Qarth;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class NodePrefab : UListItemView {
        [SerializeField]
        private Image m_ImgIcon;
        [SerializeField]
        private Text m_TxtHide;
        [SerializeField]
        private Toggle m_TogChange;

        public void SetData(AbstractPanel panel , int index)
        {
            // On for every index up to and including the current grade; at grade 2, indices 0, 1
            // and 2 are on.
            m_TogChange.isOn = index <= DataClassHandler<GameData>.data.grade;
            m_ImgIcon.sprite = panel.FindSprite(TDLevelSubUpTable.GetData(index).grassIcon);
            m_ImgIcon.SetNativeSize();
        }
    }
}
