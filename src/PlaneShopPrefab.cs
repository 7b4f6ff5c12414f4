/*
 * Shop list cell for one plane level. SetData binds the plane's upgrade handler to an
 * UpgradeButton and gives that button UpdateUI as its refresh callback. UpdateUI shows the plane's
 * name and speed and power bars only for planes up to the highest level reached; otherwise it
 * shows empty bars and a placeholder name.
 */
using Qarth;
using UnityEngine;
using UnityEngine.UI;
using static Qarth.DataClassHandler<SydaTia.Game.GameData>;

namespace SydaTia.Game
{
	public class PlaneShopPrefab : UListItemView
	{
		[SerializeField] private Image m_ImgMask;
		[SerializeField] private UpgradeButton m_Button;
		[SerializeField] private Toggle m_ToggleShowImg;
		[SerializeField] private Image m_ImgPlaneIcon;
		[SerializeField] private Text m_TxtPlaneName;
		[SerializeField] private Image m_ImgFillSpeed;
		[SerializeField] private Image m_ImfFillPower;
		[SerializeField] private Text m_TxtPlaneLevel;
		private UpgradeHandler m_Handler;
		private TDUpgradeItem m_TdUpgrade;
		private AbstractPanel m_Panel;

		public void SetData(AbstractPanel panel, int index)
		{
			m_Panel = panel;
			m_Handler = data.GetPlaneHandlerByLevel(index);
			m_TdUpgrade = m_Handler.data;
			// UpdateUI reads m_Panel, m_Handler and m_TdUpgrade, and all three are set above
			// before the callback is attached.
			m_Button.actionUpdateUI = UpdateUI;
			m_Button.SetHandler(m_Handler, index);
		}

		private void UpdateUI()
		{
			m_ToggleShowImg.isOn = m_Handler.Info.m_ItemID <= data.maxPlaneLevel;
			m_ImgPlaneIcon.sprite = m_Panel.FindSprite(m_TdUpgrade.icon, true);
			// Shows the zero-based id as a one-based level, so id 0 displays as 1.
			m_TxtPlaneLevel.text = (m_Handler.data.id + 1).ToString();
			// Resizes the icon to fit the sprite just assigned.
			m_ImgPlaneIcon.SetNativeSize();
			// An item id equal to maxPlaneLevel still counts as reached.
			if (m_Handler.Info.m_ItemID <= data.maxPlaneLevel)
			{
				float fillSpeed = TDPlaneTable.GetSpeedPercent(m_Handler.Info.m_ItemID);
				float fillPower = TDPlaneTable.GetPowerPercent(m_Handler.Info.m_ItemID);
				m_ImgFillSpeed.fillAmount = fillSpeed;
				m_ImfFillPower.fillAmount = fillPower;
				m_TxtPlaneName.text = TDLanguageTable.Get(m_Handler.data.cannonName);
			}
			else
			{
				m_ImgFillSpeed.fillAmount = 0f;
				m_ImfFillPower.fillAmount = 0f;
				m_TxtPlaneName.text = "????";
			}
		}

	}
}
