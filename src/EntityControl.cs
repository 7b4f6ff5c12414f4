/*
 * Loads the single-table prefab through the given ResLoader into its own pool and wraps
 * GameObjectPoolMgr allocation and recycling by name.
 */
using UnityEngine;
using Qarth;

namespace SydaTia.Game
{
	public class EntityControl :TMonoSingleton<EntityControl>
	{
		[SerializeField]
		private Transform m_EffectRoot;

		private ResLoader m_ResLoader;

		private Transform m_TrsSingleTableParent;

		public void InitEntityControl(ResLoader loader)
		{
			Log.i("InitEntityControl.");
			m_ResLoader = loader;
			
			Init();
		}

		void Init()
		{
			GameObject entityPrefab = m_ResLoader.LoadSync(Define.SINGLE_TABLE) as GameObject;
			GameObjectPoolMgr.S.AddPool(Define.SINGLE_TABLE, entityPrefab, 5, 3);
		}

		public GameObject GetObjByName(string name)
		{
			GameObject obj = GameObjectPoolMgr.S.Allocate(name);
			// A null allocation is logged with the requested name and still returned to the
			// caller.
			if(obj==null)
				Log.e("obj==null   name = "+name);
			return obj;
		}

		public void Recycle(GameObject obj)
		{
			GameObjectPoolMgr.S.Recycle(obj);
		}
	}
}
