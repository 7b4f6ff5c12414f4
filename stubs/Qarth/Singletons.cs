// Stand-in for the Qarth framework: singletons, the event system, timers and the plain object pool.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Qarth
{
    public class TSingleton<T> where T : TSingleton<T>
    {
        static T s_Instance;
        public static T S
        {
            get
            {
                if (s_Instance == null)
                {
                    s_Instance = (T)Activator.CreateInstance(typeof(T), true);
                    Engine.onReset += () => s_Instance = null;
                    s_Instance.OnSingletonInit();
                }
                return s_Instance;
            }
        }
        public virtual void OnSingletonInit() { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class TMonoSingletonAttribute : Attribute
    {
        public string path;
        public TMonoSingletonAttribute(string path) { this.path = path; }
    }

    public abstract class MonoSingleton : MonoBehaviour
    {
        public static bool isApplicationQuit { get; private set; }
        static MonoSingleton()
        {
            Engine.onReset += () => isApplicationQuit = false;
        }
        internal static void WatchQuit() => Engine.onQuit += () => isApplicationQuit = true;
        public virtual void OnSingletonInit() { }
    }

    /// <summary>Makes its own object (built from the layout entry of its name when there is one).</summary>
    public abstract class TMonoSingleton<T> : MonoSingleton where T : TMonoSingleton<T>
    {
        static T s_Instance;
        public static T S
        {
            get
            {
                if (!s_Instance)
                {
                    var attr = (TMonoSingletonAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(TMonoSingletonAttribute));
                    var path = (attr?.path ?? typeof(T).Name).Split('/');
                    Transform parent = null;
                    foreach (var part in path.Take(path.Length - 1))
                    {
                        var node = parent == null ? GameObject.Find(part) : parent.Find(part)?.gameObject;
                        if (node == null) { node = new GameObject(part); node.transform.SetParent(parent); }
                        parent = node.transform;
                    }
                    var name = path[path.Length - 1];
                    var go = Resources.Has(name) ? GameObject.Instantiate(Resources.Load(name)) : new GameObject(name);
                    go.name = name;
                    go.transform.SetParent(parent);
                    s_Instance = go.GetComponent<T>() ?? go.AddComponent<T>();
                    WatchQuit();
                    s_Instance.OnSingletonInit();
                }
                return s_Instance;
            }
        }
    }

    public interface ICacheAble
    {
        void OnCacheReset();
        bool cacheFlag { get; set; }
        void Recycle2Cache();
    }

    public class ObjectPool<T> : TSingleton<ObjectPool<T>> where T : ICacheAble, new()
    {
        readonly Stack<T> m_Cache = new Stack<T>();
        public T Allocate()
        {
            var item = m_Cache.Count > 0 ? m_Cache.Pop() : new T();
            item.cacheFlag = false;
            return item;
        }
        public void Recycle(T item)
        {
            if (item == null || item.cacheFlag) return;
            item.OnCacheReset();
            item.cacheFlag = true;
            m_Cache.Push(item);
        }
    }

    public delegate void OnEvent(int key, params object[] param);

    public enum EngineEventID
    {
        OnApplicationPauseChange,
        OnApplicationFocusChange,
        OnPanelUpdate,
    }

    /// <summary>Listeners by enum key; Send calls them with the key's number and the parameters.</summary>
    public class EventSystem : TSingleton<EventSystem>
    {
        readonly Dictionary<object, List<OnEvent>> m_Listeners = new Dictionary<object, List<OnEvent>>();

        public EventSystem() { }

        public override void OnSingletonInit()
        {
            Engine.onPause += paused => Send(EngineEventID.OnApplicationPauseChange, paused);
            Engine.onFocus += focus => Send(EngineEventID.OnApplicationFocusChange, focus);
        }

        public bool Register<T>(T key, OnEvent fun) where T : IConvertible
        {
            if (!m_Listeners.TryGetValue(key, out var list)) m_Listeners[key] = list = new List<OnEvent>();
            if (list.Contains(fun)) return false;
            list.Add(fun);
            return true;
        }

        public void UnRegister<T>(T key, OnEvent fun) where T : IConvertible
        {
            if (m_Listeners.TryGetValue(key, out var list)) list.Remove(fun);
        }

        public bool Send<T>(T key, params object[] param) where T : IConvertible
        {
            if (!m_Listeners.TryGetValue(key, out var list) || list.Count == 0) return false;
            int k = key.ToInt32(null);
            foreach (var fun in list.ToArray()) fun(k, param);
            return true;
        }
    }

    /// <summary>Callbacks after an interval in game time (Post2Scale) or real time (Post2Really).</summary>
    public class Timer : TMonoSingleton<Timer>
    {
        class Item { public int id, repeat, count; public float interval, elapsed; public bool real; public Action<int> callback; }
        readonly List<Item> m_Items = new List<Item>();
        int m_NextId = 1;

        public int Post2Scale(Action<int> callback, float interval, int repeatCount = 1) => Post(callback, interval, repeatCount, false);
        public int Post2Really(Action<int> callback, float interval, int repeatCount = 1) => Post(callback, interval, repeatCount, true);

        int Post(Action<int> callback, float interval, int repeat, bool real)
        {
            var item = new Item { id = m_NextId++, callback = callback, interval = interval, repeat = repeat, real = real };
            m_Items.Add(item);
            return item.id;
        }

        public void Cancel(int id) => m_Items.RemoveAll(i => i.id == id);

        void Update()
        {
            foreach (var item in m_Items.ToArray())
            {
                item.elapsed += item.real ? Time.unscaledDeltaTime : Time.deltaTime;
                while (item.elapsed >= item.interval && m_Items.Contains(item))
                {
                    item.elapsed -= item.interval > 0 ? item.interval : item.elapsed + 1;
                    item.count++;
                    if (item.repeat > 0 && item.count >= item.repeat) m_Items.Remove(item);
                    item.callback(item.count);
                }
            }
        }
    }

    public static class MonoBehaviourExtensions
    {
        public static void CallWithDelay(this MonoBehaviour mb, Action action, float delay) =>
            Timer.S.Post2Scale(count => action(), delay);
    }
}
