/*
 * Checks the game rules that the job tests depend on, with each test calling Start first. The
 * rules cover currency floors, plane prices, shop button states, drop handling, experience caps,
 * ammunition, grass damage, table parsing, timed boosts, sign-in, tasks, the wheel, box prices,
 * the offline reward, bonus time and the save round trip. Time rules are not waited out: a past
 * timestamp from Ago is written into the stored field and the matching checker is called. Results
 * are read from Data, PlayerInfoMgr and named UI objects.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Qarth;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The rules the jobs rest on, checked on the started game.</summary>
    public class Rules : GameTest
    {
        /// <summary>
        /// Builds a timestamp string the given number of seconds before now, with GetTimeStamp
        /// taken as milliseconds; for a now of 1000000000000 and 30 seconds it returns
        /// "999999970000".
        /// </summary>
        static string Ago(long seconds) => (long.Parse(GameExtensions.GetTimeStamp()) - seconds * 1000).ToString();

        [Fact]
        public void CurrenciesNeverGoBelowZeroAndShortSpendsAreRefused()
        {
            Start();
            // The game starts with 1000 coins, so a spend of 1001 is refused and leaves the total
            // as it was, while a spend of exactly 1000 is accepted and reaches 0.
            Assert.False(PlayerInfoMgr.AddCoins(new BigInteger(-1001)));
            Assert.Equal("1000", PlayerInfoMgr.playerCoins.ToString());
            Assert.True(PlayerInfoMgr.AddCoins(new BigInteger(-1000)));
            Assert.False(PlayerInfoMgr.AddDiamond(-1));
            Assert.True(PlayerInfoMgr.AddDiamond(0));
            // Negative adds made directly on Data stop at zero rather than going below it, for
            // both coins and diamonds.
            Data.AddGoldCount(new BigInteger(-5));
            Data.AddDiamond(-5);
            Assert.Equal("0", Data.strCoins);
            Assert.Equal(0, Data.diamonds);
            Assert.False(PlayerInfoMgr.AddPiggyCoins(new BigInteger(-1)));
            // After the reset one added coin gives 1001, so the reset restores the starting 1000.
            Data.ResetData();
            PlayerInfoMgr.AddCoins(new BigInteger(1));
            Assert.Equal("1001", Data.strCoins);
        }

        [Fact]
        public void PlanePriceFollowsInitPriceRateAndLevel()
        {
            Start();
            var handler = Data.GetPlaneHandlerByLevel(2);
            // The level 2 plane costs 625 before and 756 after two item levels are added.
            Assert.Equal("625", handler.Price.ToString());
            handler.Info.AddItemLevel(2);
            var culture = CultureInfo.CurrentCulture;
            // The price text is checked under a German culture so a comma decimal separator cannot
            // change it; the old culture is restored even if the assert fails.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try { Assert.Equal("756", handler.Price.ToString()); }
            finally { CultureInfo.CurrentCulture = culture; }
            // Any level above 40 resolves to the same handler as level 40.
            Assert.Same(Data.GetPlaneHandlerByLevel(40), Data.GetPlaneHandlerByLevel(99));
        }

        [Fact]
        public void ButtonStateFollowsTheCannonUnlockRowOfTheNextLevel()
        {
            Start();
            Do("tap GamingPanel/m_BtnShop");
            // Returns the first of the four toggles that is on for a shop cell; First throws if
            // none is on.
            string State(int cell) => new[] { "togCostCoin", "togAd", "togCostDiamond", "togLock" }
                .First(t => Host.Find($"ShopPanel/m_PlaneItemListView/Cell{cell}/m_Button/{t}").GetComponent<Toggle>().isOn);
            Assert.Equal("togCostCoin", State(0));
            Assert.Equal("togAd", State(1));
            Assert.Equal("togCostDiamond", State(2));
            Assert.Equal("togLock", State(3));
            // The diamond cell's button is not interactable at this point.
            Assert.False(Btn("ShopPanel/m_PlaneItemListView/Cell2/m_Button").interactable);
            // A level 5 plane shifts the whole row: cell 3 turns to coins, cell 5 to diamonds and
            // cell 6 becomes locked, and the buy button price moves to 1562.
            MergeMgr.S.AddNewPlane(5);
            Assert.Equal("togCostCoin", State(3));
            Assert.Equal("togCostDiamond", State(5));
            Assert.Equal("togLock", State(6));
            Assert.Equal("1562", Text("GamingPanel/m_BtnBuyPlane/m_TxtPrice"));
        }

        [Fact]
        public void DropsMergeSwapMoveOrReturn()
        {
            Start();
            // Plane 0 sits in cell 0 and the two level 1 planes fill cells 1 and 2.
            MergeMgr.S.AddNewPlane(0);
            MergeMgr.S.AddNewPlane(1);
            MergeMgr.S.AddNewPlane(1);
            // Dropping a level 0 plane on a level 1 plane swaps them instead of merging.
            Do("wait 0.5", $"drag {Cells}0 {Cells}1", "wait 0.5");
            Assert.Equal(1, LevelAt(0));
            Assert.Equal(0, LevelAt(1));
            // Dropping on an empty cell moves the plane there.
            Do($"drag {Cells}1 {Cells}5", "wait 0.5");
            Assert.Null(LevelAt(1));
            Assert.Equal(0, LevelAt(5));
            // A drop on nothing or on a shop button returns the plane to its cell.
            Do($"drag {Cells}0 -", "wait 0.5");
            Assert.Equal(1, LevelAt(0));
            Do($"drag {Cells}0 GamingPanel/m_BtnShop", "wait 0.5");
            Assert.Equal(1, LevelAt(0));
            // Dropping level 1 on level 1 merges them into level 2 in the target cell and empties
            // the source.
            Do($"drag {Cells}0 {Cells}2", "wait 0.5");
            Assert.Null(LevelAt(0));
            Assert.Equal(2, LevelAt(2));
        }

        [Fact]
        public void ExperienceStopsAtTheGradesNeedUntilTheGradeChanges()
        {
            Start();
            // At the starting grade the need is 100, so adding 250 stops at 100, and further adds
            // are ignored until AddGrade resets it to 0.
            Data.AddExp(new BigInteger(250));
            Assert.Equal("100", Data.currentExp);
            Data.AddExp(new BigInteger(5));
            Assert.Equal("100", Data.currentExp);
            Data.AddGrade(1);
            Assert.Equal("0", Data.currentExp);
            Data.AddExp(new BigInteger(5));
            Assert.Equal("5", Data.currentExp);
        }

        [Fact]
        public void ABladeCutsAtMostFiveTiles()
        {
            Start();
            MergeMgr.S.AddNewPlane(10);
            Do("wait 1.9");
            // Grass counts the tiles left out of 625; one level 10 plane must cut between 1 and 5
            // of them in 1.9 s.
            Assert.InRange(625 - Grass, 1, 5);
        }

        [Fact]
        public void AmmunitionSpendIsWholeAndRefillCapsAt150()
        {
            Start();
            // A spend larger than the 150 in stock is refused whole, leaving 150; spending 100
            // leaves 50.
            Assert.False(Data.UpdateShootCount(-151));
            Assert.Equal(150, Data.shootCount);
            Assert.True(Data.UpdateShootCount(-100));
            Data.shootCountTime = Ago(30);
            Data.CheckShootCount();
            // 30 seconds since the last refill raise 50 to 80, one shot per second.
            Assert.Equal(80, Data.shootCount);
            Data.shootCountTime = Ago(500);
            Data.CheckShootCount();
            // 500 seconds would give far more than the cap, so the count stops at 150.
            Assert.Equal(150, Data.shootCount);
        }

        [Fact]
        public void GrassAbsorbsOnlyItsHpAndPaysItsReward()
        {
            Start();
            Data.AddGrade(2);
            Do("wait 1");
            var grass = GameplayMgr.S.trsRootEntity.GetComponentsInChildren<GrassBase>();
            // Each hit returns what the grass absorbed: 10, then only the 15 remaining, so its hp
            // was 25, and 0 once dead.
            Assert.Equal("10", grass[0].Hit(new BigInteger(10)).ToString());
            Assert.False(grass[0].IsDie());
            Assert.Equal("15", grass[0].Hit(new BigInteger(100)).ToString());
            Assert.True(grass[0].IsDie());
            Assert.Equal("0", grass[0].Hit(new BigInteger(100)).ToString());
            // A negative hit absorbs nothing yet leaves grass[1] dead, and the two dead grasses
            // bring experience to 50.
            Assert.Equal("0", grass[1].Hit(new BigInteger(-1)).ToString());
            Assert.True(grass[1].IsDie());
            Assert.Equal("50", Data.currentExp);
        }

        [Fact]
        public void TableRowsAreFoundByHeaderName()
        {
            Start();
            // The header row is given in a different order with an unknown Extra column; fields
            // are matched by header name and rows keyed by Id, so Id 4 reads 9 and "sun".
            TDSignTable.Parse(Encoding.UTF8.GetBytes("Icon\tExtra\tAmountReward\tId\nsun\tx\t9\t4\n"));
            Assert.Equal(9, TDSignTable.GetData(4).amountReward);
            Assert.Equal("sun", TDSignTable.GetData(4).icon);
            // After this parse the table holds only the row with Id 4, so Id 0 is not found.
            Assert.Null(TDSignTable.GetData(0));
            Assert.Equal(41, TDPlaneTable.count);
            Assert.Equal("button", TDConstTable.QueryString(ConstType.SOUND_DEFAULT_BUTTON));
        }

        [Fact]
        public void BoostTimeStacksAndExpires()
        {
            Start();
            // Two boosts of 150 s stack to about 300 s.
            Data.AddSpeedUpTime();
            Data.AddSpeedUpTime();
            Assert.InRange(Data.GetSpeedUpLeftTime(), 299, 300);
            // Setting the stored end time to one second ago makes the left time 0 once checked,
            // and no car remains 0.1 s later.
            Data.speedUpTimeStamp = Ago(1);
            Data.SpeedUpChecker();
            Assert.Equal(0, Data.GetSpeedUpLeftTime());
            Do("wait 0.1");
            Assert.Null(GameplayMgr.S.trsRootEntity.GetComponentInChildren<CarBase>());
            Data.AddSpeedUpTime();
            // A boost added after expiry starts fresh from now at 150 s rather than adding to the
            // old end.
            Assert.InRange(Data.GetSpeedUpLeftTime(), 149, 150);
            Data.doubleCoinTimeSatmp = Ago(1);
            Data.DoubleCoinChecker();
            // An expired double coin returns the ground reward rate to 1.
            Assert.Equal(1, GroundMgr.S.RewardRate);
        }

        [Fact]
        public void SignInMasksTheClaimedDaysAndWraps()
        {
            Start();
            // A signId of 8 shows only Day1 masked, so the index wraps past the last day.
            Data.signData.signId = 8;
            Data.AddGrade(1);
            Assert.True(Host.Find("SignPanel/m_Grid/Day1/m_ImgMask").activeSelf);
            Assert.False(Host.Find("SignPanel/m_Grid/Day2/m_ImgMask").activeSelf);
            Do("tap SignPanel/m_BtnAd");
            // Claiming through the ad pays 20 diamonds and marks the day as taken, until passDay
            // is moved back by one.
            Assert.Equal(20, Data.diamonds);
            Assert.True(Data.signData.isGetDaily());
            Data.signData.passDay = -1;
            Assert.False(Data.signData.isGetDaily());
        }

        [Fact]
        public void TaskProgressCompletesAndClaimsTheNextInTheRing()
        {
            Start();
            Data.AddGrade(1);
            var task = TaskMgr.S.GetCurrentTask();
            Assert.Equal(TaskStateEnum.Active, task.state);
            // Progress stops at the goal of 3, so adding 10 leaves "3" and completion reads 1.
            task.AddCurrent(new BigInteger(10));
            Assert.Equal("3", task.current);
            Assert.Equal(1f, task.CheckComplete());
            Assert.Equal(TaskStateEnum.Completed, task.state);
            // Claiming counts one reward, makes the task inactive and moves the current task to id
            // 2; a second claim on the uncompleted task adds nothing.
            TaskMgr.S.GetReward();
            Assert.Equal(1, Data.taskData.rewardCount);
            Assert.Equal(TaskStateEnum.InActive, task.state);
            Assert.Equal(2, TaskMgr.S.GetCurrentTask().id);
            TaskMgr.S.GetReward();
            Assert.Equal(1, Data.taskData.rewardCount);
            // Each of these handlers is registered on a fresh recorder and must not advance it
            // when coins are added.
            foreach (var handler in new TaskHandler[] { new TaskHandler_CheckBrickSnowCount(), new TaskHandler_CheckGemTowerCount(), new TaskHandler_CheckLevelId() })
            {
                var other = new TaskRecorder { id = 1, goal = "3", state = TaskStateEnum.Active };
                handler.RegisterHandler(other);
                PlayerInfoMgr.AddCoins(new BigInteger(1));
                Assert.Equal("0", other.current);
            }
        }

        [Fact]
        public void WheelDrawsByWeightAndSpinsRecoverEvery480Seconds()
        {
            Start();
            // 2000 weighted draws must give ids 1 to 5 only, with id 1 drawn 450 to 750 times and
            // id 5 drawn 120 to 300 times.
            var drawn = Enumerable.Range(0, 2000).Select(_ => WheelMgr.S.GetRandomRewardId()).ToList();
            Assert.All(drawn, id => Assert.InRange(id, 1, 5));
            Assert.InRange(drawn.Count(id => id == 1), 450, 750);
            Assert.InRange(drawn.Count(id => id == 5), 120, 300);
            // Spending more spins than remain stops at 0.
            Data.AddWheelCount(-3);
            Assert.Equal(0, Data.wheelDailyCount);
            Data.AddWheelCount(-1);
            Assert.Equal(0, Data.wheelDailyCount);
            // 1000 seconds at one spin per 480 seconds recover two whole spins, giving 2.
            Data.wheelRecoverTimeStamp = Ago(1000);
            Data.WheelRecoverChecker();
            Assert.Equal(2, Data.wheelDailyCount);
            // Adding 5 is capped at 3, and a full count clears the recovery timestamp.
            Data.AddWheelCount(5);
            Assert.Equal(3, Data.wheelDailyCount);
            Assert.Null(Data.wheelRecoverTimeStamp);
        }

        [Fact]
        public void BoxPricesCycleTheRatesAndKeepAtMostFour()
        {
            Start();
            // After five adds only four prices are kept: 500, 700, 600 and 400, and the tips text
            // reads "Max".
            for (int i = 0; i < 5; i++) BoxPriceMgr.S.AddBox();
            Assert.Equal(new[] { "500", "700", "600", "400" }, Data.lstBoxPrice);
            Do("wait 0.1");
            Assert.Equal("Max", Text("GamingPanel/m_TxtBoxTips"));
            // Collecting at rate 2 pays 2 × (500 + 700 + 600 + 400) = 4400 on top of 1000, giving
            // 5400, and empties the list.
            BoxPriceMgr.S.GetAllReward(2);
            Assert.Equal("5400", PlayerInfoMgr.playerCoins.ToString());
            Assert.Empty(Data.lstBoxPrice);
        }

        [Fact]
        public void OfflineRewardIsCappedAt18000Seconds()
        {
            Start();
            // 100000 seconds away are capped at 18000, which shows 90K, or 5 coins per second.
            UIMgr.S.OpenPanel(UIID.OffPanel, Ago(100000));
            Assert.Equal("90K", Text("OffPanel/m_TxtReward"));
            Assert.False(Btn("OffPanel/m_BtnCollect").interactable);
            Do("tap OffPanel/m_BtnClose");
            // Closing pays the plain 90000 on top of the starting 1000, giving 91000, while the
            // collect button stays disabled.
            Assert.Equal("91000", PlayerInfoMgr.playerCoins.ToString());
        }

        [Fact]
        public void BonusTimeStaysBetween30And120()
        {
            Start();
            // Ten steps each way pin bonus time at the bounds 120 and 30.
            for (int i = 0; i < 10; i++) Data.ChangeBonusTime(false);
            Assert.Equal(120, Data.bonusTime);
            for (int i = 0; i < 10; i++) Data.ChangeBonusTime(true);
            Assert.Equal(30, Data.bonusTime);
        }

        [Fact]
        public void SaveRoundTripKeepsEveryField()
        {
            Start();
            // Several fields are changed before saving: 3 spins minus 2 leave 1, plus a box price,
            // a double coin boost and 77 piggy coins.
            Data.AddWheelCount(-2);
            Data.lstBoxPrice.Add("123");
            Data.AddDoubleCoinTime();
            PlayerInfoMgr.AddPiggyCoins(new BigInteger(77));
            DataClassHandler<GameData>.Save();
            var before = File.ReadAllText(Path.Combine(m_Dir, "GameData.json"));
            DataClassHandler<GameData>.Load();
            Assert.Equal(1, Data.wheelDailyCount);
            Assert.Equal("77", PlayerInfoMgr.playerPiggyCoins.ToString());
            Assert.InRange(Data.GetDoubleCoinLeftTime(), 149, 150);
            // Saving again right after the load must write the same JSON text, so the load
            // restores every field the save wrote.
            DataClassHandler<GameData>.Save();
            Assert.Equal(before, File.ReadAllText(Path.Combine(m_Dir, "GameData.json")));
        }
    }
}
