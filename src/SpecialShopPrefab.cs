/*
 * Shop list cell for one special upgrade. SetData picks the upgrade handler whose key is the
 * ShopSpecialType name for the cell index, and it passes UpdateUI to the UpgradeButton as its
 * refresh callback. UpdateUI shows the icon, level, titles and the handler's value as a
 * percentage.
 */
using Qarth;
using UnityEngine;
using UnityEngine.UI;
using static Qarth.DataClassHandler<SydaTia.Game.GameData>;

namespace SydaTia.Game
{
	public class SpecialShopPrefab : UListItemView
	{
		[SerializeField] private Image m_ImgMask;
		[SerializeField] private UpgradeButton m_Button;
		[SerializeField] private Image m_ImgIcon;
		[SerializeField] private Text m_TxtDes;
		[SerializeField] private Text m_TxtLevel;

		[SerializeField] private Text m_TxtDesRed;
		[SerializeField] private Text m_TxtTitle1;
		[SerializeField] private Text m_TxtTitle2;

		private UpgradeHandler m_Handler;
		private TDUpgradeItem m_TdUpgrade;
		private AbstractPanel m_Panel;

		public void SetData(AbstractPanel panel, int index)
		{
			// The mask shows on even indexes, giving alternating rows.
			m_ImgMask.gameObject.SetActive(index % 2 == 0);
			m_Panel = panel;
			// The index is cast straight to ShopSpecialType, so cell order has to match the enum's
			// values.
			m_Handler = data.GetShopHandlerByKey(((ShopSpecialType)index).GetEnumName());
			m_TdUpgrade = m_Handler.data;
			m_Button.actionUpdateUI = UpdateUI;
			m_Button.SetHandler(m_Handler, index);
		}

		private void UpdateUI()
		{
			m_ImgIcon.sprite = m_Panel.FindSprite(m_TdUpgrade.icon, true);
			// The P format multiplies by 100, so a value of 0.25 displays as 25 percent in the
			// culture's percent style.
			m_TxtDes.text = m_Handler.Value.ToString("P");
			m_TxtLevel.text = string.Format("Lv.{0}", m_Handler.Info.GetItemLevel());
			m_TxtDesRed.text = m_Handler.Value.ToString("P");
			m_ImgIcon.SetNativeSize();
			m_TxtTitle1.text = TDLanguageTable.Get(m_Handler.data.des);
			m_TxtTitle2.text = TDLanguageTable.Get(m_Handler.data.subDes);
		}
	}
}
