/*
 * One day cell in the sign-in grid. Init loads the sign-table row for its index, fills in the day
 * text, amount and icon, and subscribes to the global GetSignReward event, which it drops again in
 * OnDestroy. Its mask marks the days already claimed in the current cycle.
 */
using Qarth;
using UnityEngine;
using UnityEngine.UI;
using static Qarth.DataClassHandler<SydaTia.Game.GameData>;

namespace SydaTia.Game
{
    public class SignPrefab : MonoBehaviour
    {
		[SerializeField] private Text m_TxtDay;
		[SerializeField] private Text m_Amound; 
        [SerializeField] private Image m_ImgReward;
        [SerializeField] private Image m_ImgMask;
        
        private TDSign m_TdSign;
        private int m_Index;
     
        public void Init(int id, AbstractPanel panel)
        {
            m_Index = id;
            m_TdSign = TDSignTable.GetData(id);
            m_TxtDay.text = TDLanguageTable.Get(m_TdSign.dayDes);
            m_Amound.text = m_TdSign.amountReward.ToString();

            m_ImgReward.sprite = panel.FindSprite(m_TdSign.icon, true);
            // Registered on the global EventSystem rather than through the panel, so the
            // subscription lasts until this object is destroyed.
            TSingleton<EventSystem>.S.Register(EventID.GetSignReward, GetSignReward);
            GetSignReward(0);
        }

        private void OnDestroy()
        {
            TSingleton<EventSystem>.S.UnRegister(EventID.GetSignReward, GetSignReward);
        }

        private void GetSignReward(int key, params object[] args)
        {
            var count = data.signData.signId;
            // A negative signId means nothing has been claimed yet, so no mask is shown.
            if (count < 0)
            {
                m_ImgMask.gameObject.SetActive(false);
            }
            else
            {
                // Days up to signId within the cycle are masked; with 7 rows and signId 9, 9 % 7 =
                // 2, so indexes 0 to 2 are masked.
                m_ImgMask.gameObject.SetActive(m_Index <= count % TDSignTable.count);
            }
        }
    }
}
