/*
 * Short popup that hides itself: on opening it posts a callback to the Timer that starts the hide
 * animation after 1.0, and it closes once that animation completes.
 */
using Qarth;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace SydaTia.Game
{
    public class SurprisePanel : AbstractAnimPanel
    {
        protected override void OnOpen()
        {
            base.OnOpen();
            TMonoSingleton<Timer>.S.Post2Scale(count => { HideSelfWithAnim(); }, 1.0f);
        }
        
        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            CloseSelfPanel();
        }
    }
}
