/*
 * Picks a button-drawing strategy by class name and applies it to upgrade buttons. GetUpdater
 * checks a static cache first. On a miss it builds an instance by reflection and caches it, so all
 * buttons naming the same class share one instance. UpgradeButton takes the name from its
 * handler's data and calls UpdateButtonUI to redraw. The base version draws nothing, and
 * ButtonUpdate_Normal fills in price, icon, toggles and interactability from the button's
 * ButtonState.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class ButtonUpdater
    {
        /// <summary>
        /// Lives for the whole app and is shared by every button. A name that fails to resolve is
        /// cached as null too, so the lookup and the error log happen once per name.
        /// </summary>
        protected static Dictionary<string, ButtonUpdater> m_UpdaterMap = new Dictionary<string, ButtonUpdater>();

        public static ButtonUpdater GetUpdater(string name)
        {
            ButtonUpdater updater = null;
            // A null name throws from the dictionary lookup. An empty name yields null, which is
            // then cached and returned.
            if (!m_UpdaterMap.TryGetValue(name, out updater))
            {
                updater = CreateButtonUpdater(name);
                m_UpdaterMap.Add(name, updater);
            }
            return updater;
        }

        protected static ButtonUpdater CreateButtonUpdater(string className)
        {
            if (string.IsNullOrEmpty(className))
            {
                return null;
            }
            // Type.GetType without an assembly name only searches the calling assembly and
            // mscorlib, and the name must include the namespace, e.g.
            // "SydaTia.Game.ButtonUpdate_Normal".
            Type type = Type.GetType(className);
            if (type == null)
            {
                Qarth.Log.e("Not Find ButtonUpdater Class:" + className);
                return null;
            }
            try
            {
                // Passing true allows a non-public parameterless constructor. "as" turns a type
                // that is not a ButtonUpdater into null instead of throwing.
                return Activator.CreateInstance(type, true) as ButtonUpdater;
            }
            catch (Exception e)
            {
                // Construction failures are only logged and fall through to null, so callers can
                // get a null updater.
                Qarth.Log.e(e);
            }
            return null;
        }

        public virtual void UpdateButtonUI(UpgradeButton button, UpgradeHandler handler)
        {
        }
    }


    public class ButtonUpdate_Normal : ButtonUpdater
    {
        UpgradeHandler m_Handler;
        public override void UpdateButtonUI(UpgradeButton button, UpgradeHandler handler)
        {
            base.UpdateButtonUI(button, handler);
            m_Handler = handler;
            if (button.m_TxtPrice != null)
            {
                // A negative Price marks the last upgrade, which shows the localized "Max" text
                // instead of a number.
                button.m_TxtPrice.text = handler.Price < 0 ? Qarth.TDLanguageTable.Get("Max") : BigIntToShortHelper.BigToShortString(handler.Price,string.Empty, BigIntToShortHelper.ShortType.ShortLine);
            }
            if (button.m_ImgIcon != null)
            {
                Sprite icon = Qarth.TMonoSingleton<GameplayMgr>.S.ResLoader.LoadSync(handler.data.icon) as Sprite;
                if (icon == null)
                {
                    // If the data's icon does not load, this falls back to the "surprise" sprite.
                    // SetNativeSize then resizes the image to whichever sprite was set.
                    icon = Qarth.TMonoSingleton<GameplayMgr>.S.ResLoader.LoadSync("surprise") as Sprite;
                }
                button.m_ImgIcon.sprite = icon;
                button.m_ImgIcon.SetNativeSize();
            }
            // Each state turns on its own toggle and points btnAction.targetGraphic at that
            // toggle's first child Image. That way the button's colour transitions tint the
            // graphic actually on screen. Only the coin case checks its toggle for null.
            switch (button.ButtonState)
            {
                case ButtonState.CostCoin:
                    // Enabled only with enough coins for Price and the handler's own availability
                    // check. The diamond case does the same against starPrice.
                    button.btnAction.interactable = PlayerInfoMgr.playerCoins >= handler.Price && handler.CheckBtnAvailable();
                    if (button.togCostCoin != null)
                    {
                        button.togCostCoin.isOn = true;
                        button.btnAction.targetGraphic = button.togCostCoin.transform.GetChild(0).GetComponent<Image>();
                    }
                    break;
                case ButtonState.CostDiamond:
                    button.togCostDiamond.isOn = true;
                    button.m_TxtDiamond.text = handler.data.starPrice.ToString();
                    button.btnAction.interactable = PlayerInfoMgr.playerDiamond >= handler.data.starPrice && handler.CheckBtnAvailable();
                    button.btnAction.targetGraphic = button.togCostDiamond.transform.GetChild(0).GetComponent<Image>();
                    break;
                case ButtonState.Ad:
                    button.togAd.isOn = true;
                    button.btnAction.interactable = true;
                    button.btnAction.targetGraphic = button.togAd.transform.GetChild(0).GetComponent<Image>();
                    break;
                case ButtonState.Lock:
                    button.togLock.isOn = true;
                    button.btnAction.interactable = false;
                    button.btnAction.targetGraphic = button.togLock.transform.GetChild(0).GetComponent<Image>();
                    break;
            }
        }
    }
}
