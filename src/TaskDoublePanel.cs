/*
 * Task reward popup with a normal claim at rate 1 and an ad claim at rate 2, both routed into
 * GetReward. The close button only hides the panel, and closing follows once the hide animation
 * ends.
 */
using Qarth;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace SydaTia.Game
{
    public class TaskDoublePanel : AbstractAnimPanel
    {
        [SerializeField] private Image m_ImgReward;
        [SerializeField] private Text m_TxtReward;
        [SerializeField] private Button m_BtnAd;
        [SerializeField] private Button m_BtnGet;
        [SerializeField] private Button m_BtnClose;

        private TaskRecorder m_Task;

        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_BtnAd.onClick.AddListener(ClickAd);
            // A lambda is used so that the click passes an explicit rate of 1.
            m_BtnGet.onClick.AddListener(()=>{ GetReward(1); });
            m_BtnClose.onClick.AddListener(HideSelfWithAnim);
        }
        private void ClickAd()
        {
            GameExtensions.PlayAd("TaskDoublePanel", () =>
            {
                // Called only from the ad callback, at double the normal rate.
                GetReward(2);
            });
        }

        private void GetReward(int rate = 1)
        {

        }

        protected override void OnPanelOpen(params object[] args)
        { 

        }
        
        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            CloseSelfPanel();
        }
    }
}
