/*
 * Holds the purchase screen's close button, tab toggles and tab texts. The close listener is added
 * on open and removed on close, so reopening never stacks duplicate handlers. Closing calls
 * CloseSelfPanel directly, without the hide animation.
 */
using UnityEngine;
using UnityEngine.UI;
using Qarth;


namespace SydaTia.Game
{
    public class IAPPanel : AbstractAnimPanel
    {
        #region MyFiel

        [Header("MyFields")]
        [SerializeField]
        private Button m_BtnCloseUI;
        [SerializeField]
        private Toggle[] m_Toggles;

        [SerializeField]
        private Text m_Title;
        #endregion 

        [SerializeField]
        private Text m_GemTabText;
        [SerializeField]
        private Text m_MemberTabText;

        [SerializeField]
        private Text m_ProTabText;

        protected override void OnUIInit()
        {
            base.OnUIInit();
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
            m_BtnCloseUI.onClick.AddListener(OnClickCloseBtn);
        }

        protected override void OnClose()
        {
            base.OnClose();
            m_BtnCloseUI.onClick.RemoveAllListeners();
        }

        void OnClickCloseBtn()
        {
            CloseSelfPanel();
        }

        public void ChangeToggle(int index)
        {
            // Turns on the toggle at index, which must lie within m_Toggles.
            m_Toggles[index].isOn = true;
        }
    }
}
