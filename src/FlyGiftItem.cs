/*
 * Floating gift button that slides in, circles a looping path and counts down from 20 before
 * sliding back out. InitPos starts the motion and the countdown timer. Hide is reached by timeout
 * or by a click; it cancels both and clears IsShowFlyGift, and a click also opens MorePlanePanel.
 */
using Qarth;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace SydaTia.Game
{
    public class FlyGiftItem : MonoBehaviour
    {
        [SerializeField] private Text m_TxtTime;
        [SerializeField] private Button m_BtnClick;
        private Vector3 m_InitShowPos;
        private Vector3 m_InitHidePos;
        /// <summary>
        /// Local positions of the loop; the Vector2 entries convert with z set to 0.
        /// </summary>
        private Vector3[] m_PathVec = new Vector3[]
        {
            new Vector3(165, 341), new Vector2(-52, 128), new Vector2(-279, 245), new Vector2(-101, 335),
            new Vector2(126, 124)
        };
        private int m_TimerInt;

        private void OnEnable()
        {
            m_BtnClick.onClick.AddListener(ClickBtn);
        }

        public void InitPos()
        {
            m_InitShowPos = new Vector3(321, 245);
            m_InitHidePos = m_InitShowPos + new Vector3(100, 0);
            transform.localPosition = m_InitHidePos;
            transform.DOLocalMove(m_InitShowPos, 1).OnComplete((() =>
            {
                // The closed CatmullRom path takes 15 per lap and loops forever until Hide kills
                // the tweens.
                transform.DOLocalPath(m_PathVec, 15, PathType.CatmullRom).SetOptions(true).SetLoops(-1);

            }));
            m_TxtTime.text = DateFormatHelper.FormatMaxUnitTimeOutTwo(20);
            m_TimerInt = TMonoSingleton<Timer>.S.Post2Scale(((int count) =>
            {
                m_TxtTime.text = DateFormatHelper.FormatMaxUnitTimeOutTwo(20 - count);
                // The label shows 20 - count, so at count 5 it reads 15; reaching 20 hides the
                // gift.
                if (count >= 20)
                {
                    Hide();
                }
            }), 1, 20);
        }

        public void ClickBtn()
        {
            TMonoSingleton<UIMgr>.S.OpenPanel(UIID.MorePlanePanel);
            Hide();
        }

        public void Hide()
        {
            TMonoSingleton<Timer>.S.Cancel(m_TimerInt);
            transform.DOKill();
            transform.DOLocalMove(m_InitHidePos, 1).OnComplete((() => {}));
            TSingleton<TimerControllMgr>.S.IsShowFlyGift = false;
        }
    }
}
