/*
 * Runs the game's idle timers. Two repeating Timer callbacks are posted, one at 1.2 that re-checks
 * the shot count and one at 1 that calls each checker below. Most checkers share one pattern:
 * while a feature's flag is false, a counter grows once per tick; reaching the threshold raises
 * the flag, and sometimes an event is sent. Other code consumes the feature and lowers the flag
 * through the matching property, which restarts the count. StartTimeCheck must run before any
 * ticks so m_TdLevelSub is loaded.
 */
using Qarth;
using UnityEngine;
using SydaTia.Game;

namespace SydaTia.Game
{
    public class TimerControllMgr : TSingleton<TimerControllMgr>
    {
        private bool m_FreeBox;
        private int m_FreeBoxCount;
        //flay gift
        private bool m_IsShowFlyGift;
        private int m_FlyGiftCount;
        private bool m_FlyGiftAvailable;
        //Free buy plane
        private bool m_FreeBuyPlaneAvailable;
        private int m_FreeBuyCount;
        //free level up
        private bool m_FreeLevelUpAvailable;
        private int m_FreeLevelUpCount;
        //Free diamonds
        private bool m_FreeDiamond;
        private int m_FreeDiamondCount;
        //Bonus
        private bool m_BonusCheck;
        private int m_BonusCount;
        //Inter count
        private int m_AdBuyInterCount;

        private TDLevelSubUp m_TdLevelSub;

        /// <summary>
        /// Counts ticks spent at grade 2 or higher and is never reset here.
        /// </summary>
        public int AdBuyInterCount { get { return m_AdBuyInterCount; } }
        public bool BonusCheck { set { m_BonusCheck = value; } get { return m_BonusCheck; } }
        public bool FlyGiftAvailable { set { m_FlyGiftAvailable = value; } get { return m_FlyGiftAvailable; } }
        public bool FreeBox { set { m_FreeBox = value; } }
        public bool FreeDiamond { set { m_FreeDiamond = value; } get { return m_FreeDiamond; } }
        public bool FreeLevelUpAvailable { set { m_FreeLevelUpAvailable = value; } get { return m_FreeLevelUpAvailable; } }
        /// <summary>
        /// The FreeBuyPlane event is sent on every set, whether true or false.
        /// </summary>
        public bool FreeBuyPlane { set { m_FreeBuyPlaneAvailable = value; TSingleton<EventSystem>.S.Send(EventID.FreeBuyPlane); } get { return m_FreeBuyPlaneAvailable; } }
        public bool IsShowFlyGift { set { m_IsShowFlyGift = value; } }

        public void StartTimeCheck() {
            TSingleton<EventSystem>.S.Register<EventID>(EventID.UpdateGrade, UpdateGrade);
            // Loads the level row immediately, because FreeDiamondChecker reads m_TdLevelSub on
            // the first tick.
            UpdateGrade(0);
            // The field is written directly, so the game starts with a free plane available and no
            // FreeBuyPlane event is sent.
            m_FreeBuyPlaneAvailable = true;
            TMonoSingleton<Timer>.S.Post2Really(delegate (int count) {
                DataClassHandler<GameData>.data.CheckShootCount();

            }, 1.2f, -1);
            TMonoSingleton<Timer>.S.Post2Scale(delegate (int count) {
                if (DataClassHandler<GameData>.data.grade >= 2) {
                    m_AdBuyInterCount++;
                }
                DataClassHandler<GameData>.data.FlyGiftChecker();
                DataClassHandler<GameData>.data.SpeedUpChecker();
                DataClassHandler<GameData>.data.DoubleCoinChecker();
                DataClassHandler<GameData>.data.WheelRecoverChecker();
                CreateFreeBox(count);
                FlyGiftChecker();
                FreePlaneBuyChecker();
                FreeLevelUpChecker();
                FreeDiamondChecker();
                BonusChecker();
            }, 1, -1);
        }

        /// <summary>
        /// Update Grade
        /// </summary>
        /// <param name="key"></param>
        /// <param name="para"></param>
        private void UpdateGrade(int key, params object[] para) {
            m_TdLevelSub = TDLevelSubUpTable.GetData(DataClassHandler<GameData>.data.grade);
        }

        /// <summary>
        /// After 10 seconds a free gift box is added; if no grid is free the counter keeps waiting and
        /// retries each second.
        /// </summary>
        private void CreateFreeBox(int count) {
            if (!m_FreeBox) {
                m_FreeBoxCount++;
                if (m_FreeBoxCount >= Define.FREE_BOX_TIME) {
                    // AddNewPlane returns null when no grid accepts the box. The counter is then
                    // left past the threshold, so the attempt repeats on every tick until it
                    // succeeds.
                    GridInfo grid = TSingleton<MergeMgr>.S.AddNewPlane(TDCannonBoxTable.GetRandomFreeLevel(), -1, GridType.Spwan, true);
                    if (grid != null) {
                        m_FreeBoxCount = 0;
                        m_FreeBox = true;
                    }
                }
            }
        }

        //Creat fly whether or not
        private void FlyGiftChecker() {
            // m_IsShowFlyGift is only lowered through the IsShowFlyGift setter, so the 45-tick
            // count stays paused until then.
            if (!m_IsShowFlyGift) {
                m_FlyGiftCount++;
                if (m_FlyGiftCount >= 45) {
                    m_IsShowFlyGift = true;
                    m_FlyGiftAvailable = true;
                    m_FlyGiftCount = 0;
                    TSingleton<EventSystem>.S.Send(EventID.ShowFlyGift);
                }
            }
        }

        private void FreePlaneBuyChecker() {
            if (!m_FreeBuyPlaneAvailable) {
                m_FreeBuyCount++;
                if (m_FreeBuyCount >= 60) {
                    // The counter is at exactly 60 here, so subtracting 60 returns it to 0.
                    m_FreeBuyCount -= 60;
                    m_FreeBuyPlaneAvailable = true;
                    TSingleton<EventSystem>.S.Send(EventID.FreeBuyPlane);
                }
            }
        }

        private void FreeLevelUpChecker() {
            if (!m_FreeLevelUpAvailable) {
                m_FreeLevelUpCount++;
                // The test is strict. The first cycle fires on tick 61, and subtracting 60 leaves
                // the counter at 1, so later cycles take 60 ticks.
                if (m_FreeLevelUpCount > 60) {
                    m_FreeLevelUpCount -= 60;
                    m_FreeLevelUpAvailable = true;
                }
            }
        }

        private void FreeDiamondChecker() {
            if (!m_FreeDiamond) {
                m_FreeDiamondCount++;
                // The test is strict and the counter resets to 0, so every cycle takes diamondTime
                // + 1 ticks. For example, a diamondTime of 30 fires on the 31st tick.
                if (m_FreeDiamondCount > m_TdLevelSub.diamondTime) {
                    m_FreeDiamondCount = 0;
                    m_FreeDiamond = true;
                }
            }
        }

        private void BonusChecker() {
            if (!m_BonusCheck) {
                m_BonusCount++;
                // bonusTime is read on every tick, so a change to it applies to the cycle already
                // in progress.
                if (m_BonusCount >= DataClassHandler<GameData>.data.bonusTime) {
                    m_BonusCount = 0;
                    m_BonusCheck = true;
                    TSingleton<EventSystem>.S.Send(EventID.ShowBonus);
                }
            }
        }
    }
}
