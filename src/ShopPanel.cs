/*
 * Shop popup that shows plane upgrades in a grid list. Each opening sets the cell count from the
 * tower price list. The list view then calls OnCellRendererPlane for each cell, which passes this
 * panel and the cell index to PlaneShopPrefab. The plane toggle shows or hides the list.
 */
using Qarth;
using UnityEngine;
using UnityEngine.UI;
using static Qarth.DataClassHandler<SydaTia.Game.GameData>;

namespace SydaTia.Game
{
	public class ShopPanel : AbstractAnimPanel
	{
		[SerializeField] private Button m_BtnClose;
		[SerializeField] private UGridListView m_PlaneItemListView;
        [SerializeField] private Toggle m_TogglePlane;
        [SerializeField] private Toggle m_ToggleSpecial;
		
		protected override void OnUIInit()
		{
			base.OnUIInit();
			m_BtnClose.onClick.AddListener(HideSelfWithAnim);
			m_PlaneItemListView.SetCellRenderer(OnCellRendererPlane);
			
			m_TogglePlane.onValueChanged.AddListener(PlaneToggle);
			// Set after the listener is added, so PlaneToggle runs if this assignment changes the
			// value.
			m_TogglePlane.isOn = true;
		}

		private void PlaneToggle(bool isOn)
		{
			m_PlaneItemListView.gameObject.SetActive(isOn);
		}

		protected override void OnPanelOpen(params object[] args)
		{
			base.OnPanelOpen(args);
			// Cell indexes passed to the renderer run from 0 to this count minus one, and each one
			// is used as a plane level.
			m_PlaneItemListView.SetDataCount(data.lstTowerPriceInfo.Count);
		}

		protected override void OnClose()
		{
			base.OnClose();
		}
		protected override void OnPanelHideComplete()
		{
			base.OnPanelHideComplete();
			CloseSelfPanel();
		}

		private void OnCellRendererPlane(Transform root, int index)
		{
			root.GetComponent<PlaneShopPrefab>().SetData(this, index);
		}
		
		private void OnCellRendererSpecial(Transform root, int index)
		{
			root.GetComponent<SpecialShopPrefab>().SetData(this, index);
		}

	}
}
