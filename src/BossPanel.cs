/*
 * Drives the UI of a timed boss level: a button that starts it, a countdown readout with a fill
 * bar, and three banners for start, fail and success. Pressing the button puts GroundMgr into boss
 * mode and runs the start state directly. Later states arrive through the ChangeBossState event,
 * which is registered when the panel opens. Each banner flashes, then every banner is hidden; on
 * fail or success the panel also hides itself and closes once the hide finishes. Callers push the
 * remaining seconds and fill fraction through SetBossTime.
 */
using System;
using DG.Tweening;
using Qarth;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public enum BossLevelState
    {
        Start,
        Fail,
        Success,
        /// <summary>
        /// None hides every banner in SetImgState and shows only the countdown image in
        /// SetObjState.
        /// </summary>
        None
    }

    public class BossPanel : AbstractAnimPanel
    {
        [SerializeField]
        private Button m_BtnBoss;
        [SerializeField]
        private Image m_ImgFillCutDown;
        [SerializeField]
        private Text m_TxtBossTime;
        [SerializeField]
        private CanvasGroup m_ImgLevelStart;
        [SerializeField]
        private CanvasGroup m_ImgLevelFail;
        [SerializeField]
        private CanvasGroup m_ImgLevelSuccess;
        [SerializeField]
        private Text m_TxtTime;
        [SerializeField]
        private Image m_ImgCutdown;
        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_BtnBoss.onClick.AddListener(() =>
            {
                TMonoSingleton<GroundMgr>.S.ChangeBossMode(true);
                // The key argument is ignored by the handler, and the state is passed as an int in
                // the params array.
                ChangeBossState(0, (int)BossLevelState.Start);
            });
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
            RegisterEvent<EventID>(EventID.ChangeBossState, ChangeBossState);
            // The panel opens with only the start button visible: no countdown image and no
            // banner.
            SetObjState(BossLevelState.Start);
            SetImgState(BossLevelState.None);
            // Formats the current grade's bpssTime from TDLevelSubUpTable into the prompt text.
            m_TxtTime.text = string.Format("{0}秒内割完这片草地", TDLevelSubUpTable.GetData(DataClassHandler<GameData>.data.grade).bpssTime);
        }

        private void ChangeBossState(int key, params object[] para)
        {
            // para[0] must hold an int; any value other than Start, Fail or Success just hides all
            // banners and does nothing more.
            BossLevelState state = (BossLevelState)(int)para[0];
            SetImgState(state);
            switch (state)
            {
                case BossLevelState.Start:
                    // Once the level starts, the button goes away and the countdown image appears.
                    SetObjState(BossLevelState.None);
                    PlayAnimImg(m_ImgLevelStart);
                    break;
                case BossLevelState.Fail:
                    TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("BossLevelFail", DataClassHandler<GameData>.data.grade.ToString());
                    SetObjState(state);
                    PlayAnimImg(m_ImgLevelFail, () => {
                        HideSelfWithAnim();
                    });
                    break;
                case BossLevelState.Success:
                    SetObjState(state);
                    PlayAnimImg(m_ImgLevelSuccess, () => {
                        HideSelfWithAnim();
                    });
                    break;
            }
        }

        private void PlayAnimImg(CanvasGroup canvasGroup, Action callBack=null)
        {
            canvasGroup.alpha = 0;
            // Four yoyo loops of 0.6 s take alpha 0→1→0→1→0 over 2.4 s, so the banner ends
            // invisible before it is hidden.
            canvasGroup.DOFade(1, 0.6f).SetLoops(4, LoopType.Yoyo).OnComplete(() =>
            {
                SetImgState(BossLevelState.None);
                if(null!=callBack)
                {
                    callBack();
                }
            });
        }

        private void SetImgState(BossLevelState state)
        {
            m_ImgLevelStart.gameObject.SetActive(state == BossLevelState.Start);
            m_ImgLevelFail.gameObject.SetActive(state == BossLevelState.Fail);
            m_ImgLevelSuccess.gameObject.SetActive(state == BossLevelState.Success);
        }

        private void SetObjState(BossLevelState state)
        {
            m_BtnBoss.gameObject.SetActive(state == BossLevelState.Start);
            // Fail and Success hide both the button and the countdown image.
            m_ImgCutdown.gameObject.SetActive(state == BossLevelState.None);
        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            CloseSelfPanel();
        }

        public void SetBossTime(int time,float percent)
        {
            // Killing running tweens first keeps rapid calls from stacking scale or fill
            // animations.
            m_TxtBossTime.transform.DOKill();
            // At 5 seconds or less the text turns red and pulses to 1.3× and back over 0.6 s.
            m_TxtBossTime.color = (time <= 5 ? Color.red : Helper.String2ColorHex("A35A5AFF"));
            if (time <= 5)
            {
                m_TxtBossTime.transform.DOScale(Vector3.one * 1.3f, 0.3f).SetLoops(2, LoopType.Yoyo);
            }
            m_TxtBossTime.text = DateFormatHelper.FormatMaxUnitTimeOutTwo(time);
            m_ImgFillCutDown.DOKill();
            // The bar eases to the new fraction over one second.
            m_ImgFillCutDown.DOFillAmount(percent, 1f);
        }
    }


}
