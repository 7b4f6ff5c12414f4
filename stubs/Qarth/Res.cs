// Stand-in for the Qarth framework's resources and pools: prefabs come from the layout, any other
// name is a blank placeholder; pools hold real instantiated copies.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Qarth
{
    public class ResLoader
    {
        static readonly Dictionary<string, UnityEngine.Object> s_Placeholders = new Dictionary<string, UnityEngine.Object>();

        public static ResLoader Allocate(string name = null) => new ResLoader();

        public UnityEngine.Object LoadSync(string name) => Resources.Has(name) ? Resources.Load(name) : Placeholder<Sprite>(name);

        internal static T Placeholder<T>(string name) where T : UnityEngine.Object, new()
        {
            if (!s_Placeholders.TryGetValue(name ?? "", out var o)) s_Placeholders[name ?? ""] = o = new T { name = name };
            return (T)o;
        }
    }

    public class GameObjectPool
    {
        readonly GameObject m_Prefab;
        readonly int m_MaxCount;
        readonly Stack<GameObject> m_Cache = new Stack<GameObject>();
        readonly Transform m_Root;

        internal GameObjectPool(GameObject prefab, int maxCount, Transform root) { m_Prefab = prefab; m_MaxCount = maxCount; m_Root = root; }

        public GameObject Allocate()
        {
            if (m_Prefab == null) return null;
            GameObject go = null;
            while (m_Cache.Count > 0 && !go) go = m_Cache.Pop();
            if (!go)
            {
                go = GameObject.Instantiate(m_Prefab);
                go.name = m_Prefab.name;
                GameObjectPoolMgr.S.m_Owner[go] = this;
            }
            go.SetActive(true);
            return go;
        }

        public void Recycle(GameObject go)
        {
            if (!go || m_Cache.Contains(go)) return;
            go.SetActive(false);
            go.transform.SetParent(m_Root);
            if (m_MaxCount < 0 || m_Cache.Count < m_MaxCount) m_Cache.Push(go);
            else { GameObjectPoolMgr.S.m_Owner.Remove(go); UnityEngine.Object.Destroy(go); }
        }
    }

    public class GameObjectPoolMgr : TMonoSingleton<GameObjectPoolMgr>
    {
        readonly Dictionary<string, GameObjectPool> m_Pools = new Dictionary<string, GameObjectPool>();
        internal readonly Dictionary<GameObject, GameObjectPool> m_Owner = new Dictionary<GameObject, GameObjectPool>();

        public void AddPool(string poolName, GameObject prefab, int maxCount, int initCount)
        {
            if (!m_Pools.ContainsKey(poolName)) m_Pools[poolName] = new GameObjectPool(prefab, maxCount, transform);
        }

        public GameObjectPool CreatePool(string poolName, GameObject prefab, int maxCount, int initCount) =>
            m_Pools[poolName] = new GameObjectPool(prefab, maxCount, transform);

        public GameObject Allocate(string poolName) => m_Pools.TryGetValue(poolName, out var pool) ? pool.Allocate() : null;

        public void Recycle(GameObject go)
        {
            if (!go) return;
            if (m_Owner.TryGetValue(go, out var pool)) pool.Recycle(go);
            else Destroy(go);
        }
    }

    /// <summary>Plays a pooled effect and gives it back to its pool when its second is over.</summary>
    public class ParticleCtrller : MonoBehaviour
    {
        float m_Time;
        bool m_Useless;
        public Action overCallback;
        void OnEnable() => m_Time = 0;
        public void SetMaxTimeUseless() => m_Useless = true;
        public void ResetMaxTimeUseful() { m_Useless = false; m_Time = 0; }
        void Update()
        {
            if (m_Useless || (m_Time += Time.deltaTime) < 1f) return;
            overCallback?.Invoke();
            GameObjectPoolMgr.S.Recycle(gameObject);
        }
    }

    public static class QarthExtensions
    {
        public static T AddMissingComponent<T>(this GameObject go) where T : Component => go.GetComponent<T>() ?? go.AddComponent<T>();
        public static void SetAllLayer(this GameObject go, int layer)
        {
            foreach (var t in go.GetComponentsInChildren<Transform>(true)) t.gameObject.layer = layer;
        }
        public static string GetEnumName(this Enum value) => value.ToString();
    }

    public class UListItemView : MonoBehaviour { }

    /// <summary>Makes one cell per item from its cell template and hands each to the renderer.</summary>
    public class UGridListView : MonoBehaviour
    {
        public GameObject cellTemplate;
        Action<Transform, int> m_Renderer;
        readonly List<GameObject> m_Cells = new List<GameObject>();

        public void SetCellRenderer(Action<Transform, int> renderer) => m_Renderer = renderer;

        public void SetDataCount(int count)
        {
            foreach (var cell in m_Cells) Destroy(cell);
            m_Cells.Clear();
            for (int i = 0; i < count; i++)
            {
                var cell = GameObject.Instantiate(cellTemplate);
                cell.name = "Cell" + i;
                cell.transform.SetParent(transform, false);
                m_Cells.Add(cell);
                m_Renderer?.Invoke(cell.transform, i);
            }
        }
    }
}
