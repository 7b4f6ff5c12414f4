// Stand-in for the Qarth framework's UI: panels built from the layout entry named like their UIID.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Qarth
{
    public class UIRoot : MonoBehaviour
    {
        public Camera uiCamera;
    }

    public class UIMgr : TMonoSingleton<UIMgr>
    {
        readonly List<AbstractPanel> m_Panels = new List<AbstractPanel>();
        public UIRoot uiRoot { get; private set; }
        /// <summary>The open panels, the topmost last.</summary>
        public IReadOnlyList<AbstractPanel> openPanels => m_Panels;

        public override void OnSingletonInit()
        {
            uiRoot = new GameObject("UIRoot").AddComponent<UIRoot>();
            uiRoot.transform.SetParent(transform);
            uiRoot.uiCamera = new GameObject("UICamera").AddComponent<Camera>();
            uiRoot.uiCamera.transform.SetParent(uiRoot.transform);
            uiRoot.uiCamera.orthographicSize = Screen.height / 2f;
        }

        public AbstractPanel OpenPanel<T>(T uiid, params object[] args) where T : IConvertible => Open(uiid.ToString(), args);
        public AbstractPanel OpenTopPanel<T>(T uiid, Action<AbstractPanel> listener = null, params object[] args) where T : IConvertible
        {
            var panel = Open(uiid.ToString(), args);
            listener?.Invoke(panel);
            return panel;
        }

        AbstractPanel Open(string name, object[] args)
        {
            var panel = m_Panels.FirstOrDefault(p => p.uiName == name);
            if (panel == null)
            {
                GameObject go;
                if (Resources.Has(name)) go = GameObject.Instantiate(Resources.Load(name));
                else { go = new GameObject(name); go.AddComponent<PlaceholderPanel>(); }
                go.name = name;
                go.transform.SetParent(uiRoot.transform);
                panel = go.GetComponent<AbstractPanel>();
                panel.uiName = name;
                m_Panels.Add(panel);
                panel.InitPanel();
            }
            else
            {
                m_Panels.Remove(panel);
                m_Panels.Add(panel);
            }
            panel.OpenPanel(args ?? new object[0]);
            return panel;
        }

        public AbstractPanel FindPanel<T>(T uiid) where T : IConvertible => m_Panels.FirstOrDefault(p => p.uiName == uiid.ToString());

        public void ClosePanelAsUIID<T>(T uiid) where T : IConvertible
        {
            var panel = FindPanel(uiid);
            if (panel != null) ClosePanel(panel);
        }

        internal void ClosePanel(AbstractPanel panel)
        {
            if (!m_Panels.Remove(panel)) return;
            panel.ClosePanel();
            Destroy(panel.gameObject);
        }
    }

    public abstract class AbstractPanel : MonoBehaviour
    {
        internal string uiName;
        readonly List<(IConvertible key, OnEvent fun)> m_Events = new List<(IConvertible, OnEvent)>();

        internal void InitPanel() => OnUIInit();
        internal void OpenPanel(object[] args) { OnPanelOpen(args); OnOpen(); }
        internal void ClosePanel()
        {
            OnClose();
            foreach (var (key, fun) in m_Events) EventSystem.S.UnRegister(key, fun);
            m_Events.Clear();
        }

        protected virtual void OnUIInit() { }
        protected virtual void OnPanelOpen(params object[] args) { }
        protected virtual void OnOpen() { }
        protected virtual void OnClose() { }
        protected virtual void OnPanelHideBegin() { }
        protected virtual void OnPanelHideComplete() { }

        public void HideSelfWithAnim()
        {
            OnPanelHideBegin();
            OnPanelHideComplete();
        }

        public void CloseSelfPanel() => UIMgr.S.ClosePanel(this);

        protected void RegisterEvent<T>(T key, OnEvent fun) where T : IConvertible
        {
            if (EventSystem.S.Register(key, fun)) m_Events.Add((key, fun));
        }

        public Sprite FindSprite(string spriteName, bool global = false) => ResLoader.Placeholder<Sprite>(spriteName);

        /// <summary>Shows or hides the child object of that name, where the layout has one.</summary>
        protected void ShowSubElements(string elementName) => SetSub(elementName, true);
        protected void HideSubElements(string elementName) => SetSub(elementName, false);
        void SetSub(string elementName, bool show)
        {
            foreach (var t in GetComponentsInChildren<Transform>(true))
                if (t.gameObject.name == elementName) t.gameObject.SetActive(show);
        }
    }

    public class AbstractAnimPanel : AbstractPanel { }

    /// <summary>A blank panel for a UIID that the layout does not describe.</summary>
    public class PlaceholderPanel : AbstractPanel { }
}
