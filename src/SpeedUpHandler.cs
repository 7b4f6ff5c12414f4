/*
 * Reward handler that adds double-coin time through the game data, ignoring amount, and shows the
 * wheel speed message.
 */
using UnityEngine;
using Qarth;

namespace SydaTia.Game
{
    public class SpeedUpHandler : IBaseHandler
    {
        public void handler(int amount, params object[] param)
        {
            DataClassHandler<GameData>.data.AddDoubleCoinTime();
            TSingleton<FloatMessage>.S.ShowMsg( TDLanguageTable.Get("wheelSpeedReward"));
        }
    }
}
