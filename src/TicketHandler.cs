/*
 * Reward handler that opens the reward panel on top, passing amount as its argument.
 */
using UnityEngine;
using Qarth;

namespace SydaTia.Game
{
    public class TicketHandler : IBaseHandler
    {
        public void handler(int amount, params object[] param)
        {
            TMonoSingleton<UIMgr>.S.OpenTopPanel<UIID>(UIID.RewardPanel, null, amount);
        }
    }
}
