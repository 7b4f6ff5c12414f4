/*
 * Preloads effect prefabs through the given ResLoader into named GameObjectPoolMgr pools, then
 * serves Play* calls. Each call allocates a pooled instance by name, adds a ParticleCtrller if
 * missing, then parents and places it. InitEffectControl must run before any pooled effect is
 * requested. When allocation returns null, most Play* methods return silently,
 * PlayGetBigCoinsEffect still runs its callback, and PlayBingoEffect returns null. PlayEff parents
 * under GameplayMgr's effect root; the others use this object, a caller-given parent or
 * trs.parent.
 */
using System;
using UnityEngine;
using Qarth;
using DG.Tweening;
using DoozyUI;

namespace SydaTia.Game
{
	public class EffectControl : TMonoSingleton<EffectControl>
	{
		private ResLoader m_Loader;
		
		[SerializeField]
		private LineRenderer m_LineDirection;

		[SerializeField] 
		private LineRenderer m_LineRetry;
		
		[SerializeField]
		private LineRenderer m_LineGuide;
		
		public void InitEffectControl(ResLoader loader)
		{
			Log.i("InitEffectControl.");
			m_Loader = loader;
			
			Init();
		}

		void Init()
		{
			// Pool keys are not always the resource names: Hit_Bomb0 to Hit_Bomb3 are registered
			// as bomb0 to bomb3, so PlayEff must be given the pool key.
			GameObject effHit = m_Loader.LoadSync("Hit_Bomb0") as GameObject;
			GameObjectPoolMgr.S.AddPool("bomb0", effHit, 100, 10);
			
			effHit = m_Loader.LoadSync("Hit_Bomb1") as GameObject;
			GameObjectPoolMgr.S.AddPool("bomb1", effHit, 50, 10);
			effHit = m_Loader.LoadSync("Hit_Bomb2") as GameObject;
			GameObjectPoolMgr.S.AddPool("bomb2", effHit, 40, 10);
			effHit = m_Loader.LoadSync("Hit_Bomb3") as GameObject;
			GameObjectPoolMgr.S.AddPool("bomb3", effHit, 30, 10);
			effHit = m_Loader.LoadSync("Eff_Merge") as GameObject;
			GameObjectPoolMgr.S.AddPool("Eff_Merge", effHit, 12, 2);

			effHit = m_Loader.LoadSync("Eff_firework") as GameObject;
			GameObjectPoolMgr.S.AddPool("Eff_firework", effHit, 3, 1);

			effHit = m_Loader.LoadSync("Eff_Grass") as GameObject;
			GameObjectPoolMgr.S.AddPool("Eff_Grass", effHit, -1, 1);
			
			effHit = m_Loader.LoadSync("TapEffect") as GameObject;
			GameObjectPoolMgr.S.AddPool("TapEffect", effHit, -1, 1);
		}

		private void PlayParticleSystem(GameObject p, Vector3 position)
		{
			ParticleSystem ps = p.GetComponent<ParticleSystem>();
			ps.Clear();
			ps.transform.SetParent(transform);
			ps.transform.position = position;
			ps.Play();
		}

		private float ParticleSystemLength(ParticleSystem ps)
		{
			float len = 0;
			if (ps.emission.enabled)
			{
				if (ps.main.loop)
					return -1;
				float temp = 0;
				if (ps.emission.rateOverDistanceMultiplier <= 0)
				{
					//发射模式为单次发射
					temp = ps.main.startDelayMultiplier + ps.main.startLifetimeMultiplier;
				}
				else
				{
					//发射模式为连续发射
					temp = ps.main.startDelayMultiplier + Mathf.Max(ps.main.duration, ps.main.startLifetimeMultiplier);
				}

				if (temp > len)
					len = temp;
			}

			return len;
		}

		public void PlayEff(Vector3 pos, string name)
		{
			GameObject eff = GameObjectPoolMgr.S.Allocate(name);
			if (eff == null) return;
			eff.AddMissingComponent<ParticleCtrller>();
			eff.transform.SetParent(GameplayMgr.S.trsRootEffect);
			eff.transform.position = pos;
		}
		
		public void PlayGetBigCoinsEffect(Transform trs ,Vector3 src, Vector3 des, Action callback = null, float duration = .5f)
		{
			// Without an instance the callback is still invoked, so a caller waiting for the
			// flight to finish carries on.
			GameObject effect = GameObjectPoolMgr.S.Allocate("Eff_DiamondBigGet");
			if (effect == null)
			{
				callback?.Invoke();
				return;
			}
			effect.AddMissingComponent<ParticleCtrller>().SetMaxTimeUseless();
			effect.transform.SetParent(trs.parent);
			effect.transform.position = src;
			effect.transform.localScale = Vector3.one;
			// Both tweens wait 0.5 s, then shrink the effect to half size and move it over
			// duration. src is a world position, but des is local to trs.parent because
			// DOLocalMove is used.
			effect.transform.DOScale(Vector3.one * 0.5f, duration).SetDelay(0.5f);
			effect.transform.DOLocalMove(des, duration).SetDelay(0.5f).OnComplete(delegate
			{
				// The callback runs before ResetMaxTimeUseful undoes the SetMaxTimeUseless call
				// made at allocation.
				callback?.Invoke();
				effect.GetComponent<ParticleCtrller>().ResetMaxTimeUseful();
			});
		}
		
		
		public void PlayHitEffect(Vector3 pos)
		{
			GameObject eff = GameObjectPoolMgr.S.Allocate("p_Correct");
			if (eff == null) return;
			eff.AddMissingComponent<ParticleCtrller>();
			eff.transform.SetParent(transform);
			eff.transform.position = pos;
			eff.transform.localScale=Vector3.one;
		}

		public void PlayWordEffect(string word,Vector3 pos)
		{
			// The pool name is built from the word, so "good" looks up the pool p_eff_good.
			GameObject eff = GameObjectPoolMgr.S.Allocate("p_eff_" + word);
			if (eff == null) return;
			eff.AddMissingComponent<ParticleCtrller>();
			eff.transform.SetParent(transform);
			// Raised 2 units and moved 1.5 toward -Z, so pos (1,0,0) becomes (1,2,-1.5).
			eff.transform.position = pos+Vector3.up*2+Vector3.back*1.5f;
			eff.transform.localScale=Vector3.one;
		}

		public ParticleCtrller PlayBingoEffect(Vector3 pos, string name = "p_boom",Action callback=null)
		{
			GameObject eff = GameObjectPoolMgr.S.Allocate(name);
			if (eff == null) return null;
			// callback is stored on the ParticleCtrller as overCallback, and the returned
			// controller gives the caller access to the instance.
			eff.AddMissingComponent<ParticleCtrller>().overCallback = callback;
			eff.transform.SetParent(transform);
			eff.transform.position = pos;
			eff.transform.localScale=Vector3.one;
			return eff.GetComponent<ParticleCtrller>();
		}

		public void PlaySplashEffect(Vector3 pos,string name)
		{
			GameObject eff = GameObjectPoolMgr.S.Allocate(name);
			if (eff == null) return;
			eff.AddMissingComponent<ParticleCtrller>();
			eff.transform.SetParent(transform);
			// Only x is kept; y is pinned at -7 and z at 0, so (3,4,5) becomes (3,-7,0).
			eff.transform.position = new Vector3(pos.x, -7, 0); 
		}

        public void PlayUiEffect(string name,Transform parent,UIElement element,float scale=50)
        {
	        GameObject eff = GameObjectPoolMgr.S.Allocate(name);
			if (eff == null) return;
	        // Layer 5 is Unity's built-in UI layer.
	        eff.SetAllLayer(5);
	        eff.AddMissingComponent<ParticleCtrller>();
	        eff.transform.SetParent(parent);
	        eff.transform.localPosition = Vector3.zero;
	        eff.transform.localScale = Vector3.one*scale;
            var uiEffect=eff.AddMissingComponent<UIEffect>();
	        uiEffect.targetUIElement = element;
			// The UIEffect is tied to element and registered, then given the sorting layer named
			// UI at order 50.
			uiEffect.RegisterToUIManager();
			uiEffect.useCustomOrderInLayer = true;
			uiEffect.useCustomSortingLayerName = true;
			uiEffect.customSortingLayerName = "UI";
			uiEffect.customOrderInLayer = 50;
			eff.GetComponent<ParticleSystem>().Play();
        }
	}
}
