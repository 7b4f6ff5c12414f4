/*
 * A pickup box that, when hit, plays a sound and counts itself with BoxPriceMgr. Over 0.8 s it
 * shrinks to 6% of its scale while flying to the box target, and it goes back to the pool when the
 * scale tween ends. Init turns the collider back on after an earlier Hit turned it off.
 */
using UnityEngine;
using Qarth;
using DG.Tweening;
using QuickEngine.Extensions;
using UnityEngine.Scripting;

namespace SydaTia.Game
{
    public class BoxPirceBase : MonoBehaviour
    {
        public void Init()
        {
            GetComponent<BoxCollider>().enabled = true;
        }

        public void Hit()
        {
            TMonoSingleton<AudioMgr>.S.PlaySound("diamond");
            // The collider is turned off first so the same box cannot be hit and counted twice.
            GetComponent<BoxCollider>().enabled = false;
            TSingleton<BoxPriceMgr>.S.AddBox();
            transform.DOScale(transform.localScale * 0.06f, 0.8f).SetEase(Ease.Linear).OnComplete(() =>
            {
                TMonoSingleton<GameObjectPoolMgr>.S.Recycle(gameObject);
            });
            transform.DOMove(TMonoSingleton<SpawnMgr>.S.FlyBoxTarget, 0.8f).SetEase(Ease.Linear);
        }
    }
}
