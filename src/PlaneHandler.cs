/*
 * Reward handler that adds one gift box of a randomly chosen free-ad type for each unit of amount,
 * then shows the wheel gift message.
 */
using UnityEngine;
using Qarth;

namespace SydaTia.Game
{
    public class PlaneHandler : IBaseHandler
    {
        public void handler(int amount, params object[] param)
        {
            for (int i = 0; i < amount; i++)
            {
                int type = TDCannonBoxTable.GetRandomFreeAd();
                TSingleton<MergeMgr>.S.AddGiftBoxCount(type);
            }
            TSingleton<FloatMessage>.S.ShowMsg( TDLanguageTable.Get("wheelGiftReward"));
        }
    }
}
