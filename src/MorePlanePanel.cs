/*
 * Offers extra gift planes for watching an ad. In the PlayAd callback, the panel plays a sound,
 * adds four gift boxes to MergeMgr and hides itself. The hide-complete hook closes it.
 */
using UnityEngine;
using UnityEngine.UI;
using Qarth;

namespace SydaTia.Game
{
	public class MorePlanePanel : AbstractAnimPanel
	{
        [SerializeField]
        private Button m_BtnClose;
        [SerializeField]
        private Button m_BtnAd;
        protected override void OnUIInit()
        {
            base.OnUIInit();

            m_BtnClose.onClick.AddListener(HideSelfWithAnim);
            m_BtnAd.onClick.AddListener(ClickAd);
        }

        private void ClickAd()
        {
            GameExtensions.PlayAd("MorePlanePanel", () =>
            {
                AudioMgr.S.PlaySound("collect");
                CreateGiftPlane();
                HideSelfWithAnim();
            });
        }

        private void CreateGiftPlane()
        {
            // Each of the four boxes gets its own type from TDCannonBoxTable.GetRandomFreeAd.
            for(int i=0; i<4;i++)
            {
                int type = TDCannonBoxTable.GetRandomFreeAd();
                TSingleton<MergeMgr>.S.AddGiftBoxCount(type);
            }
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();

            CloseSelfPanel();
        }
    }
}
