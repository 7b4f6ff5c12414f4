/*
 * Compares the player's current fight value with the damage value of the current grade's table
 * row. It offers a grade up when experience is full and, through an ad, a grade down when the
 * grade is above zero. The panel registers for UpdateGrade on open so m_Next and the colours
 * follow any grade change. Both buttons end by hiding the panel, and the hide-complete hook closes
 * it.
 */
using UnityEngine;
using UnityEngine.UI;
using Qarth;
using SydaTia.Game;

namespace SydaTia.Game
{
    public class GradePanel : AbstractAnimPanel
    {
        [SerializeField]
        private Text m_TxtCurrentValue;
        [SerializeField]
        private Text m_TxtNextValue;
        [SerializeField]
        private Button m_BtnUp;
        [SerializeField]
        private Button m_BtnLow;
        [SerializeField]
        private Button m_BtnClose;

        /// <summary>
        /// Set from MergeMgr on open. It is compared against m_Next to pick colours.
        /// </summary>
        private BigInteger m_Current = 0;
        /// <summary>
        /// The damage value of the row for the current grade, refreshed by UpdateGrade.
        /// </summary>
        private BigInteger m_Next = 0;

        protected override void OnUIInit()
        {
            base.OnUIInit();

            m_BtnClose.onClick.AddListener(HideSelfWithAnim);

            m_BtnUp.onClick.AddListener(() =>
            {
                AudioMgr.S.PlaySound("collect");
                DataClassHandler<GameData>.data.AddGrade(1);
                HideSelfWithAnim();
            });
            m_BtnLow.onClick.AddListener(ClickAd);
        }

        private void ClickAd()
        {
            GameExtensions.PlayAd("GradePanel", () =>
            {
                DataClassHandler<GameData>.data.AddGrade(-1);
                HideSelfWithAnim();
            });
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
            RegisterEvent(EventID.UpdateGrade, UpdateGrade);
            // This runs before m_Current is read below, so the colours it sets still use the
            // previous m_Current.
            UpdateGrade();

            m_Current = TSingleton<MergeMgr>.S.GetFightValue();

            m_TxtCurrentValue.text = BigIntToShortHelper.BigToShortString(m_Current, string.Empty, BigIntToShortHelper.ShortType.ShortLine);

            // Both values are strings parsed as floats. For example, "150" / "100" gives 1.5,
            // which shows the up button. float.Parse throws on text that isn't a number.
            float progress = float.Parse(DataClassHandler<GameData>.data.currentExp) / float.Parse(TDGradeTable.GetData(DataClassHandler<GameData>.data.grade).needExp);

            m_BtnLow.gameObject.SetActive(DataClassHandler<GameData>.data.grade > 0);
            m_BtnUp.gameObject.SetActive(progress >= 1);
            // Recolours now that m_Current holds the fresh fight value.
            UpdateTxtColor();
        }

        private void UpdateGrade(int key = 0, params object[] para)
        {
            m_Next = new BigInteger(TDGradeTable.GetData(DataClassHandler<GameData>.data.grade).damge_Value);
            m_TxtNextValue.text = BigIntToShortHelper.BigToShortString(m_Next, string.Empty, BigIntToShortHelper.ShortType.ShortLine);

            UpdateTxtColor();
        }

        private void UpdateTxtColor()
        {
            // Equal values count as reaching the next value for the current text (colour 2) but
            // not for the next text (colour 1). Only a strictly greater current value turns both
            // to colour 2.
            m_TxtCurrentValue.color = m_Current >= m_Next ? TSingleton<ColorModule>.S.GetGradeColor(2) : TSingleton<ColorModule>.S.GetGradeColor(0);
            m_TxtNextValue.color = m_Current > m_Next ? TSingleton<ColorModule>.S.GetGradeColor(2) : TSingleton<ColorModule>.S.GetGradeColor(1);
        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();

            CloseSelfPanel();
        }

    }
}
