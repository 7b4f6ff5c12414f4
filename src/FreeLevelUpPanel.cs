/*
 * Ad-only offer that raises one grid's plane by the level step from the table row passed in.
 * Opening takes a GridInfo at args[0] and a TDFreeLevelUp at args[1] and locks that grid. The lock
 * is lifted when the hide begins, whether the ad ran or the panel was closed.
 */
using UnityEngine;
using UnityEngine.UI;
using Qarth;
namespace SydaTia.Game
{
    public class FreeLevelUpPanel : AbstractAnimPanel
    {
        [SerializeField] private Button m_BtnClose;
        [SerializeField] private Button m_BtnAd;
        [SerializeField] private Image m_ImgLeft;
        [SerializeField] private Image m_ImgRight;
        [SerializeField] private Text m_TxtLeftLevel;
        [SerializeField] private Text m_TxtRightLevel;

        private GridInfo m_Info;
        private TDFreeLevelUp m_TdFreeLevel;
        
        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_BtnClose.onClick.AddListener(HideSelfWithAnim);
            m_BtnAd.onClick.AddListener(ClickAd);
        }
        private void ClickAd()
        {
            GameExtensions.PlayAd("FreeLevelUp", () =>
            {
                // The reward writes the new level to the grid, then lets CheckMaxPlaneLevel see it
                // before the panel hides.
                m_Info.UpdateInfo(m_Info.level + m_TdFreeLevel.added_level);
                DataClassHandler<GameData>.data.CheckMaxPlaneLevel(m_Info.level);
                HideSelfWithAnim();
            });
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
            m_Info = (GridInfo) args[0];
            TSingleton<MergeMgr>.S.LockGrid(m_Info.id, true);
            m_TdFreeLevel = (TDFreeLevelUp) args[1];
            m_ImgLeft.sprite = FindSprite(DataClassHandler<GameData>.data.GetPlaneHandlerByLevel(m_Info.level).data.icon, true);
            m_ImgRight.sprite = FindSprite(DataClassHandler<GameData>.data.GetPlaneHandlerByLevel(m_Info.level + m_TdFreeLevel.added_level).data.icon, true);
            m_ImgLeft.SetNativeSize();
            m_ImgRight.SetNativeSize();
            // Shown levels are the stored level plus one: stored 4 with added_level 2 reads 5 on
            // the left and 7 on the right.
            m_TxtLeftLevel.text = (m_Info.level + 1).ToString();
            m_TxtRightLevel.text = (m_Info.level + m_TdFreeLevel.added_level + 1).ToString();
        }

        protected override void OnPanelHideBegin()
        {
            base.OnPanelHideBegin();
            CloseSelfPanel();
            TSingleton<MergeMgr>.S.LockGrid(m_Info.id, false);
        }
    }
}
