/*
 * Checks the side offers around the main loop, among them the mower and double-coin boosts,
 * sign-in, daily tasks, the shop, settings, the offline reward and the ad gifts. Each test starts
 * from a fresh save through GameTest, funds paid offers with SetDiamonds and drives the game with
 * Host commands. Timers are read with InRange so that a frame or two between purchase and read
 * does not fail the check.
 */
using System.IO;
using System.Linq;
using Qarth;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class BoostJobs : GameTest
    {
        /// <summary>
        /// Counts filled spawn cells among indices 0 to 9; LevelAt gives null for an empty cell.
        /// </summary>
        static int Planes => Enumerable.Range(0, 10).Count(i => LevelAt(i) != null);

        [Fact]
        public void J10_MowerBoughtWithDiamondsCutsTheLawn()
        {
            Start();
            SetDiamonds(10);
            Do("tap GamingPanel/m_BtnCar", "tap SpeedUpPanel/m_BtnCost");
            // The mower adds 150 seconds and the ad tap another 150; the range allows about a
            // second to pass before each read.
            Assert.InRange(Data.GetSpeedUpLeftTime(), 149, 150);
            Assert.NotNull(GameplayMgr.S.trsRootEntity.GetComponentInChildren<CarBase>());
            Do("tap SpeedUpPanel/m_BtnAd");
            Assert.InRange(Data.GetSpeedUpLeftTime(), 299, 300);
            Do("wait 4");
            // 625 is the full lawn, so any lower count shows the mower cut grass during the four
            // seconds.
            Assert.True(Grass < 625);
            for (int i = 0; i < 10; i++) Do("tap SpeedUpPanel/m_BtnAd");
            Assert.False(Btn("SpeedUpPanel/m_BtnAd").interactable);
        }

        [Fact]
        public void J11_DoubleCoinsDoublesTheRewardRate()
        {
            Start();
            SetDiamonds(10);
            Do("tap GamingPanel/m_BtnSpeedUp", "tap DoubleCoinPanel/m_BtnCost", "wait 1.1");
            Assert.InRange(Data.GetDoubleCoinLeftTime(), 149, 150);
            Assert.Equal(0, Data.diamonds);
            Assert.Equal("X2", Text("GamingPanel/m_TxtRewardRate"));
            Do("tap DoubleCoinPanel/m_BtnAd");
            Assert.InRange(Data.GetDoubleCoinLeftTime(), 299, 300);
        }

        [Fact]
        public void J12_SignInPaysTheDaysDiamondsOnce()
        {
            Start();
            // Raising the grade brings up the sign-in panel; its button is tapped with no command
            // to open it.
            Data.AddGrade(1);
            Do("tap SignPanel/m_BtnGetNormal");
            Assert.Equal(5, Data.diamonds);
            // signId 0 marks the first day as claimed, so reopening shows Day0 masked, Day1
            // unmasked and the claim buttons hidden.
            Assert.Equal(0, Data.signData.signId);
            Do("tap GamingPanel/m_BtnSign");
            Assert.False(Host.Find("SignPanel/m_ObjButtons").activeSelf);
            Assert.True(Host.Find("SignPanel/m_Grid/Day0/m_ImgMask").activeSelf);
            Assert.False(Host.Find("SignPanel/m_Grid/Day1/m_ImgMask").activeSelf);
        }

        [Fact]
        public void J13_DailyTaskCountsMergesAndIsClaimed()
        {
            Start();
            Data.AddGrade(1);
            Do("tap SignPanel/m_BtnClose");
            for (int i = 0; i < 6; i++) Do("tap GamingPanel/m_BtnBuyPlane");
            // Six bought planes fill cells 0 to 5; merging pairs 0-1 and 2-3 gives 2 of the 3
            // merges the task asks for.
            Do("wait 0.5", $"drag {Cells}0 {Cells}1", $"drag {Cells}2 {Cells}3", "wait 0.5");
            Assert.Equal("Merge planes 2/3", Text("GamingPanel/m_TxtDesTask"));
            // The third merge completes the task; claiming it pays 5 diamonds and moves to the
            // next task.
            Do($"drag {Cells}4 {Cells}5", "wait 0.5", "tap GamingPanel/m_BtnTask");
            Assert.Equal(5, Data.diamonds);
            Assert.Equal("Cut lawns 0/1", Text("GamingPanel/m_TxtDesTask"));
            // The ring's eighth task, Mow, counts a bought mower.
            Data.taskData.rewardCount = 7;
            Data.taskData.lstDailyTasks[7].SetActive(true);
            SetDiamonds(10);
            Do("tap GamingPanel/m_BtnCar", "tap SpeedUpPanel/m_BtnCost");
            Assert.Equal("Mow 1/1", Text("GamingPanel/m_TxtDesTask"));
            Do("tap GamingPanel/m_BtnTask");
            Assert.Equal("Collect price boxes 0/1", Text("GamingPanel/m_TxtDesTask"));
        }

        [Fact]
        public void J14_ShopListsEveryPlaneWithItsButton()
        {
            Start();
            Do("tap GamingPanel/m_BtnShop");
            var list = Host.Find("ShopPanel/m_PlaneItemListView").transform;
            // 41 cells, one per plane: cell 0 is priced in coins, cell 2 in diamonds, and cell 40
            // is locked.
            Assert.Equal(41, list.childCount);
            Assert.True(Host.Find("ShopPanel/m_PlaneItemListView/Cell0/m_Button/togCostCoin").GetComponent<Toggle>().isOn);
            Assert.True(Host.Find("ShopPanel/m_PlaneItemListView/Cell2/m_Button/togCostDiamond").GetComponent<Toggle>().isOn);
            Assert.True(Host.Find("ShopPanel/m_PlaneItemListView/Cell40/m_Button/togLock").GetComponent<Toggle>().isOn);
            // Names count from 1 while levels count from 0, so tapping Cell1 buys a level-1 plane
            // into cell 0.
            Assert.Equal("Plane 1", Text("ShopPanel/m_PlaneItemListView/Cell0/m_TxtPlaneName"));
            Do("tap ShopPanel/m_PlaneItemListView/Cell1/m_Button");
            Assert.Equal(1, LevelAt(0));
            Do("tap ShopPanel/m_BtnClose", "wait 1", "tap GamingPanel/m_BtnBuyPlane");
            Assert.Equal(0, LevelAt(1));
        }

        [Fact]
        public void J15_SettingsAreRememberedAcrossRuns()
        {
            Start();
            Do("tap GamingPanel/m_BtnSetting", "tap SettingPanel/m_TogSound", "tap SettingPanel/m_TogShake", "tap SettingPanel/m_BtnPric");
            Assert.Contains("privacy", Application.lastOpenedURL);
            // Restart quits and reloads the same save folder, so both turned-off toggles and the
            // sound flag must come back off.
            Restart();
            Do("tap GamingPanel/m_BtnSetting");
            Assert.False(Host.Find("SettingPanel/m_TogSound").GetComponent<Toggle>().isOn);
            Assert.False(Host.Find("SettingPanel/m_TogShake").GetComponent<Toggle>().isOn);
            Assert.False(AudioMgr.S.isSoundEnable);
        }

        [Fact]
        public void J16_OfflineRewardPaysDamageTimesSecondsAway()
        {
            // The time away is the same in any time zone.
            var zone = System.Environment.GetEnvironmentVariable("TZ");
            System.Environment.SetEnvironmentVariable("TZ", "America/New_York");
            // TimeZoneInfo caches the local zone, so ClearCachedData is needed for the TZ change
            // to take effect; the finally block restores the old value and cache even when the
            // check fails, so later tests see the original zone.
            System.TimeZoneInfo.ClearCachedData();
            try { OfflineReward(); }
            finally
            {
                System.Environment.SetEnvironmentVariable("TZ", zone);
                System.TimeZoneInfo.ClearCachedData();
            }
        }

        void OfflineReward()
        {
            Start();
            Data.AddGrade(1);
            Do("quit");
            var file = Path.Combine(m_Dir, "GameData.json");
            // lastPlayTimeString is moved 600_000 timestamp units into the past; the regex matches
            // the quoted digits, and Engine.Reset followed by Start reloads the edited file.
            var away = long.Parse(GameExtensions.GetTimeStamp()) - 600_000;
            var json = System.Text.RegularExpressions.Regex.Replace(File.ReadAllText(file), "\"lastPlayTimeString\": \"\\d+\"", $"\"lastPlayTimeString\": \"{away}\"");
            File.WriteAllText(file, json);
            Engine.Reset();
            Start();
            Do("wait 1.1");
            Assert.True(IsOpen(UIID.OffPanel));
            Assert.Equal("12K", Text("OffPanel/m_TxtReward"));
            Do("tap OffPanel/m_BtnAd");
            // From the 1000 starting coins, the ad tap brings the total to 25000, a gain of 24000
            // against the 12K shown.
            Assert.Equal("25000", PlayerInfoMgr.playerCoins.ToString());
        }

        [Fact]
        public void J17_FlyGiftGivesFourGiftPlanesByAd()
        {
            Start();
            Do("wait 45.5");
            Assert.Equal("00:20", Text("GamingPanel/m_BtnFlyGift/m_TxtTime"));
            int before = Planes;
            Do("tap GamingPanel/m_BtnFlyGift/m_BtnClick", "tap MorePlanePanel/m_BtnAd", "wait 0.5");
            Assert.Equal(before + 4, Planes);
        }

        [Fact]
        public void J18_FreeDiamondsTwiceADay()
        {
            Start();
            Do("tap GamingPanel/m_BtnDiamond", "tap GetDiamondPanel/m_BtnAd", "tap GetDiamondPanel/m_BtnAd");
            // Each of the two ads pays 5 diamonds, and 0/2 shows that no free claims are left.
            Assert.Equal(10, Data.diamonds);
            Assert.Equal("0/2", Text("GetDiamondPanel/m_BtnDes"));
            Assert.False(Btn("GetDiamondPanel/m_BtnAd").interactable);
        }

        [Fact]
        public void J19_FreeLevelUpOfferedAfterAMinute()
        {
            Start();
            Do("wait 62", "tap GamingPanel/m_BtnBuyPlane");
            Assert.True(IsOpen(UIID.FreeLevelUpPanel));
            // The plane just bought is the last grid entry; the expected level adds the table's
            // added_level for the gap between the highest level reached and this plane's level.
            var bought = Data.gridInfo.Last();
            int level = bought.level + TDFreeLevelUpTable.GetData(Data.maxPlaneLevel - bought.level).added_level;
            Do("tap FreeLevelUpPanel/m_BtnAd");
            Assert.Equal(level, bought.level);
            Assert.False(IsOpen(UIID.FreeLevelUpPanel));
        }
    }
}
