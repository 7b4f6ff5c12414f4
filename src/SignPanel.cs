/*
 * Daily sign-in popup. At init it finds every SignPrefab under the grid and initialises each one
 * with its day index. Claiming pays diamonds for the next day in the sign table, once normally or
 * doubled after an ad, and then marks the gift as taken through signData. The GetSignReward event
 * keeps the claim buttons and the already-claimed text in step with whether today's gift was
 * taken.
 */
using Qarth;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using static Qarth.DataClassHandler<SydaTia.Game.GameData>;

namespace SydaTia.Game
{
    public class SignPanel : AbstractAnimPanel
    {
        [SerializeField] private Button m_BtnClose;
        [SerializeField] private Button m_BtnGetNormal;
        [SerializeField] private Button m_BtnAd;
        [SerializeField] private Transform m_Grid;
        [SerializeField] private GameObject m_ObjButtons;
        [SerializeField] private GameObject m_ObjDesTxt;

        private SignPrefab[] m_LstPrefab;
        
        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_BtnClose.onClick.AddListener(HideSelfWithAnim);
            m_BtnGetNormal.onClick.AddListener((() => { ClickGet();}));
            m_BtnAd.onClick.AddListener(ClickAd);
            m_LstPrefab = m_Grid.GetComponentsInChildren<SignPrefab>();
            for (int i = 0; i < m_LstPrefab.Length; i++)
            {
                m_LstPrefab[i].Init(i, this);
            }
        }

        private void ClickGet(int rate = 1)
        {
            // The next day wraps around the table; with 7 entries and signId 6 the index is (6 +
            // 1) % 7 = 0, and a signId of -1 also gives 0. A rate of 2 doubles the amount.
            int rewardValue = TDSignTable.GetData((data.signData.signId + 1) % TDSignTable.count).amountReward * rate;
            // Diamonds are spawned at the world origin, with the reward passed as both value
            // arguments.
            TMonoSingleton<SpawnMgr>.S.CreateDiamond(Vector3.zero, rewardValue,rewardValue);
            // Called after the reward has been read, so the amount comes from the signId as it was
            // before GetGift runs.
            data.signData.GetGift();
            HideSelfWithAnim();
        }

        private void ClickAd()
        {
            GameExtensions.PlayAd("SignPanel", () =>
            {
                ClickGet(2);
            });
        }
        
        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
            this.RegisterEvent(EventID.GetSignReward, GetSignReward);
            // The direct call sets the initial button state on opening.
            GetSignReward(0);
        }

        private void GetSignReward(int key, params object[] args)
        {
            // Once today's gift is taken, both buttons are disabled and the button group is
            // swapped for the description text.
            m_BtnGetNormal.interactable = !data.signData.isGetDaily();
            m_BtnAd.interactable = !data.signData.isGetDaily();
            m_ObjDesTxt.gameObject.SetActive(data.signData.isGetDaily());
            m_ObjButtons.gameObject.SetActive(!data.signData.isGetDaily());
        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            CloseSelfPanel();
        }
    }
}
