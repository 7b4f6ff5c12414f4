/*
 * Holds the player's saved progress: currencies, grade and sub-level, unlocked plane level, grid
 * slots, timers and daily counters. It keeps these consistent as gameplay calls its mutators.
 * Large amounts are saved as strings and mirrored by BigInteger caches, and every currency method
 * updates both together. OnDataLoadFinish must run after loading: it fills fields absent from the
 * loaded data, attaches dirty recorders, rebuilds the caches and price helpers, and runs the daily
 * and timer checks. Mutators generally clamp the value, call SetDataDirty so it gets saved, and
 * send an EventID so UI can redraw.
 */
using System.Collections.Generic;
using Qarth;
using System;
using UnityEngine;

namespace SydaTia.Game
{
    public class GameData : IDataClass
    {
        public string lastPlayTimeString;
        public string fistStartTimeString;

        /// <summary>
        /// strCoins is the saved form and m_GoldCount is its parsed cache. GetCoins parses lazily,
        /// and AddGoldCount writes both, so the two never drift apart.
        /// </summary>
        public string strCoins = "1000";
        BigInteger m_GoldCount = null;

        public string strPiggyCoins;
        BigInteger m_PiggyCoins = null;

        public int diamonds;
        public int grade;

        public int maxPlaneLevel;
        public int currentPlaneBuyLevel;

        public string flyGiftTime;
        public string speedUpTimeStamp;
        public string doubleCoinTimeSatmp;


        public int dailyDiamond;
        public int levelSub;
        public int levelSubDestoryCount;
        public TaskData taskData;
        public SignData signData;
        /// <summary>
        /// Starts at -1 so CheckDailyPara treats the very first load, day 0, as a new day.
        /// </summary>
        public int passDay = -1;
        public int wheelDailyCount = 3;
        public string wheelRecoverTimeStamp = "0";

        public List<GridInfo> gridInfo;

        public List<UpgradeInfo> lstTowerPriceInfo;
        UpgradeInfoHelper m_TowerPriceHelper;
        public List<UpgradeInfo> lstShopInfo;
        UpgradeInfoHelper m_ShopHelper;

        long m_SpeedUpLeftTime = 0;
        long m_DoubleCoinLeftTime = 0;

        public string currentExp = "0";
        BigInteger m_CurrentExpBigInter = null;

        public int groundLevel = 0;
        public string shootCountTime;
        public bool firstBoss = true;
        public List<string> lstBoxPrice;

        private int m_RateReward = 1;

        /// <summary>
        /// Hooks this object to the shared recorder so SetDataDirty calls reach the save system.
        /// </summary>
        public GameData()
        {
            SetDirtyRecorder(PlayerInfoMgr.dataDirtyRecorder);
        }
        /// <summary>
        /// Resets only the saved fields. The BigInteger caches are left untouched, which is why
        /// ResetData rebuilds them afterwards.
        /// </summary>
        public override void InitWithEmptyData()
        {
            Log.w("InitWithEmptyData");
            lastPlayTimeString = "0";
            strCoins = "1000";
            strPiggyCoins = "0";

            signData = new SignData();
            gridInfo = new List<GridInfo>();
            lstTowerPriceInfo = new List<UpgradeInfo>();
            lstShopInfo = new List<UpgradeInfo>();
            taskData = new TaskData();
            lstBoxPrice = new List<string>();
        }
        public BigInteger GetCoins()
        {
            if (m_GoldCount == null)
            {
                m_GoldCount = new BigInteger(strCoins);
            }
            return m_GoldCount;
        }
        public BigInteger GetPiggyCoins()
        {
            if (m_PiggyCoins == null)
            {
                m_PiggyCoins = new BigInteger(strPiggyCoins);
            }
            return m_PiggyCoins;
        }
        /// <summary>
        /// Gate for AddExp. It closes once experience reaches the grade's requirement and reopens
        /// in AddGrade and OnDataLoadFinish.
        /// </summary>
        private bool isAddExp = true;

        #region 格子
        /// <summary>
        /// Linear search on both id and type. Returns null when no slot matches.
        /// </summary>
        public GridInfo GetGridInfo(int id, GridType type)
        {
            for (int i = 0; i < gridInfo.Count; i++)
            {
                if (gridInfo[i].id == id && gridInfo[i].type == (int)type)
                {
                    return gridInfo[i];
                }
            }
            return null;
        }

        public GridInfo AddNewGridInfo(int gridId,int level, GridType type)
        {
            GridInfo info = new GridInfo
            {
                id = gridId,
                level = level,
                type = (int)type,
            };
            gridInfo.Add(info);
            SetDataDirty();
            // A newly placed grid level may be the highest so far, which unlocks a new plane.
            CheckMaxPlaneLevel(level);
            return info;
        }

        public void CheckMaxPlaneLevel(int level)
        {
            // When no plane has been unlocked yet and no shooter model is set, applies model 0
            // once.
            if(maxPlaneLevel==0 && shooterLevel<0)
            {
                ChangeShootLevel(maxPlaneLevel);
            }

            if (level > maxPlaneLevel)
            {
                maxPlaneLevel = level;
                TMonoSingleton<AudioMgr>.S.PlaySound("new_gun",false);
                TMonoSingleton<UIMgr>.S.OpenPanel<UIID>(UIID.UnlockPlanePanel);
                TSingleton<EventSystem>.S.Send(EventID.UpdatePlaneBuyLevel);
                TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("UnLockMaxPlane", maxPlaneLevel.ToString());
                SetDataDirty();

                // This check uses the unclamped level.
                if(maxPlaneLevel>=40)
                {
                    TMonoSingleton<UIMgr>.S.OpenPanel<UIID>(UIID.SurprisePanel);
                }  
                
                // Caps the level at the last index of the tower price list. For example, with 30
                // entries a new level of 35 is stored as 29, and that is also the shooter model
                // chosen.
                if(maxPlaneLevel>= (lstTowerPriceInfo.Count-1))
                {
                    maxPlaneLevel = lstTowerPriceInfo.Count - 1;
                }

                ChangeShootLevel(maxPlaneLevel);
            }
        }

        public void RemoveGridInfo(GridInfo info)
        {
            // Only marks data dirty when the slot was actually present.
            if (gridInfo.Contains(info))
            {
                gridInfo.Remove(info);
                SetDataDirty();
            }
        }
        #endregion

        /// <summary>
        /// Steps run in dependency order. Missing fields are filled first. Nested objects then get
        /// the dirty recorder, because their own changes would otherwise not be saved. The price
        /// helpers are built, and their InitAsTable result forces a save when they changed the
        /// lists. The string amounts are parsed into caches before the daily, speed-up, double-coin
        /// and wheel checks send their events.
        /// </summary>
        public override void OnDataLoadFinish()
        {
            if (shootCountTime == null)
            {
                shootCountTime = GameExtensions.GetTimeStamp();
            }

            if(taskData==null)
            {
                taskData = new TaskData();
                taskData.taskPassDay = GetPassDay();
                taskData.rewardCount = 0;
            }
          
            if (string.IsNullOrEmpty(speedUpTimeStamp))
            {
                speedUpTimeStamp = GameExtensions.GetTimeStamp();
            }
            if (string.IsNullOrEmpty(doubleCoinTimeSatmp))
            {
                doubleCoinTimeSatmp = GameExtensions.GetTimeStamp();
            }

            if (string.IsNullOrEmpty(fistStartTimeString))
            {
                fistStartTimeString = System.DateTime.Now.ToLongDateString();
            }
            if (signData == null)
            {
                signData = new SignData();
            }
            signData.SetDirtyRecorder(PlayerInfoMgr.dataDirtyRecorder);

            for (int i = 0; i < gridInfo.Count; i++)
            {
                gridInfo[i].SetDirtyRecorder(PlayerInfoMgr.dataDirtyRecorder);
            }
            m_TowerPriceHelper = new UpgradeInfoHelper("TowerPrice", lstTowerPriceInfo);
            if (m_TowerPriceHelper.InitAsTable())
            {
                SetDataDirty();
            }
            m_ShopHelper = new UpgradeInfoHelper("Shop", lstShopInfo);
            if (m_ShopHelper.InitAsTable())
            {
                SetDataDirty();
            }
            if (lstBoxPrice == null)
            {
                lstBoxPrice = new List<string>();
            }
            // Rebuilt from the loaded strings; any cache made before loading would hold default
            // values.
            m_GoldCount = new BigInteger(strCoins);
            m_PiggyCoins = new BigInteger(strPiggyCoins);
            m_CurrentExpBigInter = new BigInteger(currentExp);
            CheckDailyPara();
            SpeedUpChecker();
            DoubleCoinChecker();
            WheelRecoverChecker();
            taskData.SetDirtyRecorder(PlayerInfoMgr.dataDirtyRecorder);
            taskData.InitAllTasks();
            isAddExp = true;
        }

        /// <summary>
        /// Plane handlers are keyed by the level converted to text.
        /// </summary>
        public UpgradeHandler GetPlaneHandlerByLevel(int level)
        {
            return m_TowerPriceHelper.GetHandlerByKey(level.ToString());
        }

        public UpgradeHandler GetShopHandlerByKey(string key)
        {
            return m_ShopHelper.GetHandlerByKey(key);
        }

        /// <summary>
        /// Clears the sign data's dirty state before wiping, then rebuilds the currency caches from
        /// the reset strings.
        /// </summary>
        public void ResetData()
        {
            signData.ResetDataDirty();
            InitWithEmptyData();
            m_GoldCount = new BigInteger(strCoins);
            m_PiggyCoins = new BigInteger(strPiggyCoins);
        }

        /// <summary>
        /// Positive gains are announced with CheckCoinCount before the balance changes. The result
        /// never drops below zero: a balance of 50 plus -80 is stored as 0.
        /// </summary>
        public void AddGoldCount(BigInteger count)
        {
            if (count > 0)
            {
                TSingleton<EventSystem>.S.Send(EventID.CheckCoinCount, count);
            }
            m_GoldCount += count;
            if (m_GoldCount < 0)
            {
                m_GoldCount = 0;
            }
            strCoins = m_GoldCount.ToString();
            SetDataDirty();
        }

        public void AddDiamond(int count)
        {
            if (count > 0)
            {
                TSingleton<EventSystem>.S.Send(EventID.CheckGemCount, count);
                TMonoSingleton<AudioMgr>.S.PlaySound("diamond", false);
            }
            diamonds += count;
            if (diamonds <= 0)
            {
                diamonds = 0;
            }
            SetDataDirty();
        }

        /// <summary>
        /// Clamped to the range from zero to the piggyMaxCoin of the current grade. If the cap is
        /// 500 and the balance is 450, adding 100 stores 500.
        /// </summary>
        public void AddPiggyCoins(BigInteger count)
        {
            m_PiggyCoins += count;
            if (m_PiggyCoins < 0)
            {
                m_PiggyCoins = 0;
            }
            BigInteger maxCoins = new BigInteger(TDGradeTable.GetData(grade).piggyMaxCoin);
            if (m_PiggyCoins >= maxCoins)
            {
                m_PiggyCoins = maxCoins;
            }
            strPiggyCoins = m_PiggyCoins.ToString();
            SetDataDirty();
        }

        /// <summary>
        /// Both values are parsed as longs, and the stored time only moves forward. When the day
        /// count has passed the task data's day, daily tasks are reset.
        /// </summary>
        public void SetLastPlayTime(string time)
        {
            if (long.Parse(time) > long.Parse(lastPlayTimeString))
            {
                lastPlayTimeString = time;
                if (GetPassDay() > taskData.taskPassDay)
                {
                    taskData.ResetDailyTask();
                }
                SetDataDirty();

            }
        }

        /// <summary>
        /// Counts days since first start using the day-of-year difference plus 365 per year of
        /// difference. For example, a first start on day 365 and a current date of day 2 of the
        /// next year gives 2 - 365 + 365 = 2.
        /// </summary>
        public int GetPassDay()
        {
            DateTime lastTime = DateTime.Parse(fistStartTimeString);
            DateTime nowTime = DateTime.Now;
            int passDay = nowTime.DayOfYear - lastTime.DayOfYear;
            if (nowTime.Year != lastTime.Year)
            {
                passDay += (nowTime.Year - lastTime.Year) * 365;
            }

            return passDay;
        }

        /// <summary>
        /// The PlayerPrefs flag makes the sign panel and task start happen once per device.
        /// </summary>
        void OpenSignPanel()
        {
            if (PlayerPrefs.GetInt("SignGuide", 0) == 0)
            {
                TMonoSingleton<UIMgr>.S.OpenPanel(UIID.SignPanel);
                PlayerPrefs.SetInt("SignGuide", 1);
                DataClassHandler<GameData>.data.taskData.StartTask();
            }
        }

        /// <summary>
        /// The grade changes first, so the experience reset below uses the new grade's requirement.
        /// </summary>
        public void AddGrade(int count)
        {
            grade += count;
            // Reopens the gate so AddExp(-current) can actually bring experience back to zero.
            isAddExp = true;
            AddExp(-m_CurrentExpBigInter);
            if (grade > 0)
            {
                OpenSignPanel();
            }
            TSingleton<EventSystem>.S.Send(EventID.UpdateGrade);
            if (count > 0)
            {
                TSingleton<EventSystem>.S.Send(EventID.CheckGradeCount);
                if (grade > 1)
                {
                    TMonoSingleton<UIMgr>.S.OpenPanel(UIID.WheelPanel, 0);
                }

                // The per-grade PlayerPrefs key sends the "AddGrade" analytics event only the
                // first time each grade is reached on this device.
                if (PlayerPrefs.GetInt("AddGrade" + grade, 0) == 0)
                {
                    TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("AddGrade", grade.ToString());
                    PlayerPrefs.SetInt("AddGrade" + grade, 1);
                }
            }
            else
            {
                TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("ReduceGrade", grade.ToString());
            }
            SetDataDirty();
        }

        /// <summary>
        /// Does nothing while the gate is closed. Experience is capped at the current grade's
        /// needExp. Reaching it closes the gate and opens the unlock panel. For example, with need
        /// 100 and current 90, adding 30 stores 100, and further gains are ignored until AddGrade.
        /// </summary>
        public void AddExp(BigInteger expCount)
        {
            if(isAddExp==false)
            {
                return;
            }
            m_CurrentExpBigInter += expCount;
            BigInteger needExpCount = new BigInteger(TDLevelSubUpTable.GetData(grade).needExp);
            if (m_CurrentExpBigInter >= needExpCount)
            {
                m_CurrentExpBigInter = needExpCount;
                isAddExp = false;
                currentExp = m_CurrentExpBigInter.ToString();
                TMonoSingleton<UIMgr>.S.OpenPanel(UIID.UnlockGrassPanel);
            }
            currentExp = m_CurrentExpBigInter.ToString();
            // Both events carry whether the requirement is met, so listeners can show the full
            // state.
            TSingleton<EventSystem>.S.Send(EventID.UpdateExp, m_CurrentExpBigInter >= needExpCount);
            TSingleton<EventSystem>.S.Send(EventID.UpdateExpGuide, m_CurrentExpBigInter >= needExpCount);
            SetDataDirty();
        }

        public void FlyGiftTrigger()
        {
            flyGiftTime = GameExtensions.GetTimeStamp();
            SetDataDirty();
        }

        /// <summary>
        /// Reward rate is FLY_GIFT_RATE (5) for FLY_GIFT_TIME (45) seconds after the fly gift
        /// triggers, and 1 otherwise.
        /// </summary>
        public void FlyGiftChecker()
        {
            if (string.IsNullOrEmpty(flyGiftTime))
            {
                m_RateReward = 1;
            }
            else
            {
                long sec = flyGiftTime.GetSecFromTimestamps();
                if (sec > Define.FLY_GIFT_TIME)
                {
                    m_RateReward = 1;
                }
                else
                {
                    m_RateReward = Define.FLY_GIFT_RATE;
                }
            }
        }
        /// <summary>
        /// Runs once per new day: it restores the daily diamonds, grants free wheel spins up to the
        /// cap, and records the day.
        /// </summary>
        private void CheckDailyPara()
        {
            if (GetPassDay() > passDay)
            {
                dailyDiamond = Define.DAILY_DIAMOND_COUNT;
                AddWheelCount(Define.FREE_WHEEL_COUNT);
                passDay = GetPassDay();
                SetDataDirty();
            }
        }

        /// <summary>
        /// A change that would make the count negative is skipped, but the save flag and event
        /// still fire. Reaching the cap clears the recovery timestamp. Falling below it starts one
        /// only if none is running.
        /// </summary>
        public void AddWheelCount(int count)
        {
            if (wheelDailyCount + count >= 0)
            {
                wheelDailyCount += count;
            }
            if (wheelDailyCount >= Define.FREE_WHEEL_COUNT)
            {
                wheelDailyCount = Define.FREE_WHEEL_COUNT;
                wheelRecoverTimeStamp = null;
            }
            else if (string.IsNullOrEmpty(wheelRecoverTimeStamp))
            {
                wheelRecoverTimeStamp = GameExtensions.GetTimeStamp();
            }
            SetDataDirty();
            TSingleton<EventSystem>.S.Send(EventID.UpdateWheelCount);
        }

        /// <summary>
        /// Grants one spin per full WHEEL_RECOVER_TIME seconds and restarts the timestamp, dropping
        /// the remainder. For example, 1000 elapsed seconds grant 2 spins and discard 40 seconds,
        /// and AddWheelCount still caps the total.
        /// </summary>
        public void WheelRecoverChecker()
        {
            if (wheelDailyCount < Define.FREE_WHEEL_COUNT && !string.IsNullOrEmpty(wheelRecoverTimeStamp))
            {
                long sec = wheelRecoverTimeStamp.GetSecFromTimestamps();
                long count = sec / Define.WHEEL_RECOVER_TIME;
                if (count > 0)
                {
                    wheelRecoverTimeStamp = GameExtensions.GetTimeStamp();
                    AddWheelCount((int)count);
                }
                TSingleton<EventSystem>.S.Send(EventID.UpdateWheelRecoverTime);
            }
        }


        #region 加速时间相关
        /// <summary>
        /// Left time is clamped at zero so callers can treat any value of zero or less as expired.
        /// </summary>
        public void SpeedUpChecker()
        {
            m_SpeedUpLeftTime = speedUpTimeStamp.GetLeftFromTimestamp();
            if (m_SpeedUpLeftTime < 0)
            {
                m_SpeedUpLeftTime = 0;
            }

            TSingleton<EventSystem>.S.Send(EventID.UpdateSpeedUpTime);
        }

        /// <summary>
        /// Extends from the current stamp while time remains, so purchases stack. After expiry it
        /// counts from now. The checker then refreshes the cached left time.
        /// </summary>
        public void AddSpeedUpTime()
        {
            TSingleton<EventSystem>.S.Send(EventID.CheckCar);
            if (m_SpeedUpLeftTime <= 0)
            {
                speedUpTimeStamp = GameExtensions.GetTimeStampAfterSec(GameExtensions.GetTimeStamp(), Define.SPEED_UP_TIME);
            }
            else
            {
                speedUpTimeStamp = GameExtensions.GetTimeStampAfterSec(speedUpTimeStamp, Define.SPEED_UP_TIME);
            }
            SetDataDirty();
            SpeedUpChecker();
        }

        public long GetSpeedUpLeftTime()
        {
            return m_SpeedUpLeftTime;
        }
        #endregion


        #region 双倍金币相关
        public void DoubleCoinChecker()
        {
            m_DoubleCoinLeftTime = GameExtensions.GetLeftFromTimestamp(doubleCoinTimeSatmp);
            if (m_DoubleCoinLeftTime < 0)
            {
                m_DoubleCoinLeftTime = 0;
            }

            TSingleton<EventSystem>.S.Send(EventID.UpdateDoubleCoinTime);
            TSingleton<EventSystem>.S.Send(EventID.UpgradeGroundRate);
        }

        /// <summary>
        /// Same stacking rule as AddSpeedUpTime, applied to the double-coin stamp with the same
        /// duration.
        /// </summary>
        public void AddDoubleCoinTime()
        {
            TSingleton<EventSystem>.S.Send(EventID.CheckSpeedUp);
            if (m_DoubleCoinLeftTime <= 0)
            {
                doubleCoinTimeSatmp = GameExtensions.GetTimeStampAfterSec(GameExtensions.GetTimeStamp(), Define.SPEED_UP_TIME);
            }
            else
            {
                doubleCoinTimeSatmp = GameExtensions.GetTimeStampAfterSec(doubleCoinTimeSatmp, Define.SPEED_UP_TIME);
            }
            SetDataDirty();
            DoubleCoinChecker();
        }

        public long GetDoubleCoinLeftTime()
        {
            return m_DoubleCoinLeftTime;
        }
        #endregion

        #region

        /// <summary>
        /// 增加关卡
        /// </summary>
        public bool AddLevelSub(int count, bool force = false)
        {
            // Advancing from sub-level 3 is a gate. The first attempt only consumes firstBoss, and
            // later unforced attempts return false without changing anything until the flag is
            // reset.
            if (count > 0 && levelSub == 3 && force == false)
            {
                if (firstBoss == true)
                {
                    firstBoss = false;
                }
                else
                {
                    return false;
                } 
            }

            levelSub += count;
            if (levelSub <= 0)
            {
                levelSub = 0;
            }

            // Five sub-levels make a grade. For example, going from 4 to 5 wraps to 0, adds a
            // grade and re-arms firstBoss.
            if(levelSub >= 5)
            {
                levelSub = 0;
                AddGrade(1);
                firstBoss = true;
            }

            if (count > 0)
            {
                // The argument is 1 only when the new sub-level is 4. A wrap to 0 passes 0.
                TMonoSingleton<UIMgr>.S.OpenPanel(UIID.GetRewardPanel,levelSub>= 4?1:0);
            }
            else if(levelSub == 3)
            {
                // On a step back that lands on sub-level 3, the destroy counter is set to that
                // sub-level's target from the grade table.
                levelSubDestoryCount = TDGradeTable.GetData(grade).LstTargetGoals[levelSub];

                TSingleton<EventSystem>.S.Send(EventID.UpdateSubDestoryCount);
            }
            TSingleton<EventSystem>.S.Send(EventID.UpdateLevelSub);
            SetDataDirty();
           
            return true;
        }

        /// <summary>
        /// The counter is clamped at the current sub-level's target. It is zeroed only when
        /// AddLevelSub accepts the advance. If the sub-level 3 gate refuses, the counter stays at
        /// the target.
        /// </summary>
        public void AddLevelSubDestoryCount(int count)
        {
            levelSubDestoryCount += count;
            if (levelSubDestoryCount >= TDGradeTable.GetData(grade).LstTargetGoals[levelSub])
            {
                levelSubDestoryCount = TDGradeTable.GetData(grade).LstTargetGoals[levelSub];
                if (AddLevelSub(1, false))
                {
                    levelSubDestoryCount = 0;
                }
            }

            TSingleton<EventSystem>.S.Send(EventID.UpdateSubDestoryCount);
            SetDataDirty();
        }
        #endregion

        #region 射击

        public int shooterLevel = -1;

        /// <summary>
        /// Swaps the shooter model only when the level actually changes.
        /// </summary>
        public void ChangeShootLevel(int id)
        {
            if (shooterLevel != id)
            {
                shooterLevel = id;
                TMonoSingleton<ShooterMgr>.S.ChangeShooterModel(shooterLevel);
                SetDataDirty();
            }
        }
        #endregion

        public int shootCount = Define.SHOOT_COUNT;

        /// <summary>
        /// Adds one shot for each second elapsed since the stored time, then restarts the timer.
        /// </summary>
        public void CheckShootCount()
        {
            long time = shootCountTime.GetSecFromTimestamps();
            shootCountTime = GameExtensions.GetTimeStamp();
            UpdateShootCount(int.Parse(time.ToString()));
            SetDataDirty();
        }

        /// <summary>
        /// A change that would go below zero is refused and returns false. Otherwise the total is
        /// clamped to 0..SHOOT_COUNT. For example, 2 plus -5 is refused, and 140 plus 30 stores
        /// 150.
        /// </summary>
        public bool UpdateShootCount(int count)
        {
            if (shootCount + count < 0)
            {
                return false;
            }
            shootCount += count;
            shootCount = Mathf.Clamp(shootCount, 0, Define.SHOOT_COUNT);
            TSingleton<EventSystem>.S.Send(EventID.UpdateShootCount);
            SetDataDirty();

            return true;
        }

        #region 炸弹时间倍率
        public int bonusTime = 60;

        /// <summary>
        /// For example, 60 becomes 45 after a click, and 120 stays at 120 after a non-click.
        /// </summary>
        public void ChangeBonusTime(bool isClick)
        {
            bonusTime += isClick ? -Define.BONUS_MINUSTIME : Define.BONUS_ADDTIME;
            bonusTime = Mathf.Clamp(bonusTime, Define.BONUS_MINTIME, Define.BONUS_MAXTIME);
            SetDataDirty();
        }
        #endregion

        #region 地形
        /// <summary>
        /// Reloads the ground and sends UpgradeGroundRate so rate displays follow the new level.
        /// </summary>
        public void AddGroundLevel()
        {
            groundLevel++;
            SetDataDirty();
            TMonoSingleton<GroundMgr>.S.LoadGround(false);
            TSingleton<EventSystem>.S.Send(EventID.UpgradeGroundRate);
        }
        #endregion        
    }
}
