/*
 * Reward handler that spawns amount diamonds at the world origin and shows the wheel diamond
 * reward message.
 */
using UnityEngine;
using Qarth;

namespace SydaTia.Game
{
    public class DiamondHandler : IBaseHandler
    {
        public void handler(int amount, params object[] param)
        {
            TMonoSingleton<SpawnMgr>.S.CreateDiamond(Vector3.zero, amount, amount);
            TSingleton<FloatMessage>.S.ShowMsg( TDLanguageTable.Get("wheelDiamondReward"));
        }
    }
}
