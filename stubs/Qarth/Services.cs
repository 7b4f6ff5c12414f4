// Stand-ins for the services Qarth offers: audio plays nothing but remembers its settings,
// analytics are logged, floating messages are kept for the screen, and ads go to the ad stand-in.
using System;
using UnityEngine;
using ValviVex.Api;

namespace Qarth
{
    public class AudioMgr : TMonoSingleton<AudioMgr>
    {
        int m_NextId;
        public bool isSoundEnable
        {
            get => PlayerPrefs.GetInt("sound_enable", 1) == 1;
            set => PlayerPrefs.SetInt("sound_enable", value ? 1 : 0);
        }
        public int PlaySound(string soundName, bool loop = false) => ++m_NextId;
        public int PlayBg(string soundName, bool loop = true) => ++m_NextId;
        public void SetVolume(int id, float volume) { }
    }

    public static class SoundButton
    {
        public static string defaultClickSound;
    }

    public class DataAnalysisMgr : TMonoSingleton<DataAnalysisMgr>
    {
        public void CustomEvent(string eventName, string label = null) => Log.i($"[event] {eventName} {label}");
        public void CustomEventDailySingle(string eventName) => Log.i($"[event] {eventName}");
    }

    public class GuideMgr : TSingleton<GuideMgr>
    {
        public bool IsGuideFinish(int guideId) => PlayerPrefs.GetInt("guide_" + guideId, 0) == 1;
    }

    public class FloatMessage : TSingleton<FloatMessage>
    {
        public string lastMessage { get; private set; }
        public void ShowMsg(string msg) => lastMessage = msg;
    }

    /// <summary>Interstitial ads through the ad stand-in: they show nothing.</summary>
    public class AdDisplayer
    {
        string m_Placement;
        public static AdDisplayer Builder() => new AdDisplayer();
        public AdDisplayer SetPlacementID(string placement) { m_Placement = placement; return this; }
        public void Show(string tag) => AdStandIn.ShowInterstitial(m_Placement);
    }
}
