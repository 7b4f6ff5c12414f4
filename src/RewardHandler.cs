/*
 * Reward handler that grants coins worth amount times the current merge damage, then shows that
 * amount in short form in the wheel coin message.
 */
using UnityEngine;
using Qarth;

namespace SydaTia.Game
{
    public class RewardHandler : IBaseHandler
    {
        public void handler(int amount, params object[] param)
        {
            BigInteger coin = TSingleton<MergeMgr>.S.GetDmg() * amount;
            PlayerInfoMgr.AddCoins(coin);
            TSingleton<FloatMessage>.S.ShowMsg(string.Format(TDLanguageTable.Get("wheelCoinReward"), BigIntToShortHelper.BigToShortString(coin)));
        }
    }
}
