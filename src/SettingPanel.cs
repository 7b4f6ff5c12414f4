/*
 * Settings popup with sound and vibration toggles and a button that opens the privacy policy page
 * in the browser. Sound state lives in AudioMgr and vibration state in PlayerPrefs under
 * BUZZ_STATE. Each toggle writes to its store and then reads it back, and opening the panel syncs
 * both toggles from those stores.
 */
using Qarth;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Serialization;

namespace SydaTia.Game
{
    public class SettingPanel : AbstractAnimPanel
    {
        [SerializeField] private Button m_BtnClose;
        [SerializeField] private Toggle m_TogSound;
        [SerializeField] private Toggle m_TogShake;
        [SerializeField] private Button m_BtnPric;

        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_BtnClose.onClick.AddListener(HideSelfWithAnim);
            m_TogSound.onValueChanged.AddListener(SoundValueChange);
            m_TogShake.onValueChanged.AddListener(ShakeValueChange);
            m_BtnPric.onClick.AddListener(() =>
            {
                Application.OpenURL("https://www.privacy-host.example/privacy/policy.html");
            });
        }

        void SoundValueChange(bool isOn)
        {
            TMonoSingleton<AudioMgr>.S.isSoundEnable = isOn;
            // Reads the value back from AudioMgr so the toggle shows the stored state. A Unity
            // Toggle fires onValueChanged only when the value actually changes, so setting an
            // equal value does not re-enter this handler.
            m_TogSound.isOn = TMonoSingleton<AudioMgr>.S.isSoundEnable;
        }

        void ShakeValueChange(bool isOn)
        {
            PlayerPrefs.SetInt(Define.BUZZ_STATE, isOn ? 1 : 0);
            // Stored as 1 or 0; the read default of 1 means vibration counts as on before anything
            // has been saved.
            m_TogShake.isOn = PlayerPrefs.GetInt(Define.BUZZ_STATE, 1) == 1;
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
            m_TogSound.isOn = TMonoSingleton<AudioMgr>.S.isSoundEnable;
            m_TogShake.isOn = PlayerPrefs.GetInt(Define.BUZZ_STATE, 1) == 1;
        }
        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            CloseSelfPanel();
        }
    }
}
