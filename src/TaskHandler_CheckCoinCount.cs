/*
 * Tracks coins. Progress starts from the player's current coins and then grows by each event's
 * amount.
 */
using UnityEngine;
using Qarth;
namespace SydaTia.Game
{
    //Coin count
    public class TaskHandler_CheckCoinCount : TaskHandler
    {

        protected override void RegisterEvent()
        {
            m_EventId = EventID.CheckCoinCount;
            base.RegisterEvent();
        }

        protected override void LoadCurrentNum()
        {
            // Seeds progress with the live coin total when RegisterHandler allows it.
            m_Data.current = PlayerInfoMgr.playerCoins.ToString();
        }

        protected override void UpdateData(BigInteger count)
        {
            m_Data.AddCurrent(count);
        }

        /// <summary>
        /// Get coin goal
        /// </summary>
        /// <returns></returns>
        public override string GetGoal() {
            // Scales the table goal by MergeMgr's current damage value. For example, a goal of
            // "10" with damage 50 gives "500".
            return (TSingleton<MergeMgr>.S.GetDmg() * new BigInteger(m_TdQuest.questGoal)).ToString();
        }
    }
}
