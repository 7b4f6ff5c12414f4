/*
 * Offers the player a rewarded ad to extend a boss level, with a four-second window to accept. A
 * fill bar and a number count down from 4; when the tick count reaches 4, GroundMgr is told the
 * level failed and the panel hides. Watching the ad adds ten seconds of boss time instead.
 */
using DG.Tweening;
using Qarth;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class ContinueBossPanel : AbstractAnimPanel
    {
        [SerializeField]
        private Button m_BtnContinue;
        [SerializeField]
        private Text m_TxtCutDown;
        [SerializeField]
        private Image m_ImgFill;
        /// <summary>
        /// Handle of the running countdown, needed to cancel it from the ad callback or on hide.
        /// </summary>
        private int m_IntTimerCutdown;

        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_BtnContinue.onClick.AddListener(() => 
            {
                GameExtensions.PlayAd("ContinueBossPanel", () =>
                {
                    // A watched ad stops the count-down and grants ten more seconds.
                    Timer.S.Cancel(m_IntTimerCutdown);
                    // The cancel must come first, or a later tick could still report failure after
                    // time was granted.
                    TMonoSingleton<GroundMgr>.S.StartBossTime(10, false);
                    HideSelfWithAnim();
                });
            });
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
            m_TxtCutDown.text = "4";
            m_ImgFill.DOKill();
            m_ImgFill.fillAmount = 0;
            // The bar fills over four seconds to match the four ticks.
            m_ImgFill.DOFillAmount(1, 4);
            m_IntTimerCutdown = Timer.S.Post2Scale((count) => {
                m_TxtCutDown.text = (4 - count).ToString();
                if (count >= 4)
                {
                    TMonoSingleton<GroundMgr>.S.BossLevelFail();
                    HideSelfWithAnim();
                }
            }, 1, 4);
        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            // Stops any remaining ticks once the panel is closed by any path.
            Timer.S.Cancel(m_IntTimerCutdown);
            CloseSelfPanel();
        }
    }
}
