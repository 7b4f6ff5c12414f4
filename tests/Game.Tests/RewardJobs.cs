/*
 * Drives the started game through scripted steps and checks the reward features: the price box,
 * the timed bonus, the free box, auto merge, the delete bin, the wheel, save and restart, and the
 * top plane level. Each step is a touch, tap, drag or wait string passed to Do. Each test calls
 * Start first, then changes state through the UI paths or directly through the managers and Data.
 * It reads the outcome back from Data, PlayerInfoMgr and the texts and flags of named objects.
 * Several waits run just past a round figure, such as 10.5 or 60.5 seconds, so the next check
 * comes after that span has elapsed.
 */
using System.Linq;
using Qarth;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class RewardJobs : GameTest
    {
        [Fact]
        public void J20_WeaponHittingTheBoxStoresAPriceCollectedForDiamonds()
        {
            Start();
            MergeMgr.S.AddNewPlane(10);
            Do("wait 0.2");
            // The four ground loads, each followed by 0.7 s, and the extra second give the scene
            // time to hold a BoxPirceBase under trsRootEntity; without it the lookup below returns
            // null and the position read throws.
            for (int i = 0; i < 4; i++) { GroundMgr.S.LoadGround(); Do("wait 0.7"); }
            Do("wait 1");
            var box = GameplayMgr.S.trsRootEntity.GetComponentInChildren<BoxPirceBase>();
            // The box's world position goes through the gameplay camera into screen pixels, so the
            // touch command lands on the box itself.
            var screen = GameCamMgr.S.gameplayCamera.WorldToScreenPoint(box.transform.position);
            Do($"touch {screen.x} {screen.y} 4");
            Assert.Single(Data.lstBoxPrice);
            // The stored price is a string of damage times 180; if GetDmg() returned 5 the single
            // entry would be "900", and the tips text shows the count of stored prices.
            Assert.Equal((MergeMgr.S.GetDmg() * 180).ToString(), Data.lstBoxPrice[0]);
            Assert.Equal("1", Text("GamingPanel/m_TxtBoxTips"));
            SetDiamonds(1);
            // Coins are read before the collect so the gain can be checked as an exact difference
            // rather than an absolute total.
            var coins = PlayerInfoMgr.playerCoins;
            Do("tap GamingPanel/m_BtnBoxPrice", "tap PriceBoxPanel/m_BtnCollect");
            Assert.Equal((coins + MergeMgr.S.GetDmg() * 180).ToString(), PlayerInfoMgr.playerCoins.ToString());
            // Collecting consumes the stored price, so the list is empty again afterwards.
            Assert.Empty(Data.lstBoxPrice);
        }

        [Fact]
        public void J21_BonusPaysDamageTimes600ByAd()
        {
            Start();
            // 60.5 s of play lets the bonus item show its amount, which is damage times 600; with
            // a damage of 3 the text would read "1800".
            Do("wait 60.5");
            var reward = MergeMgr.S.GetDmg() * 600;
            Assert.Equal(reward.ToString(), Text("GamingPanel/m_BonusItem/m_TxtBonus"));
            var coins = PlayerInfoMgr.playerCoins;
            Do("tap GamingPanel/m_BonusItem/m_BtnBonus");
            // Only a lower bound is checked, so coins earned by other means during the same tap do
            // not fail the test; the bonus item hides once paid.
            Assert.True(PlayerInfoMgr.playerCoins >= coins + reward);
            Assert.False(Host.Find("GamingPanel/m_BonusItem").activeSelf);
        }

        [Fact]
        public void J22_FreeBoxDropsAndOpensIntoAPlane()
        {
            Start();
            // After 10.5 s the first free box is expected in cell 0, and tapping it turns that
            // cell into a normal item.
            Do("wait 10.5");
            var cell = Host.Find(Cells + "0").GetComponent<GridItem>();
            Assert.True(cell.IsBox);
            Do($"tap {Cells}0");
            Assert.False(cell.IsBox);
            Do("wait 10.5");
            // The second box is expected in cell 1, the cell after the one that now holds the
            // opened item.
            Assert.True(Host.Find(Cells + "1").GetComponent<GridItem>().IsBox);
        }

        [Fact]
        public void J23_AutoMergeMergesAPairEachSecond()
        {
            Start();
            // Two bought planes plus one auto merge turned on through the ad panel must merge
            // within 1.5 s into one plane of level 1; Single throws if more or fewer planes
            // remain.
            Do("tap GamingPanel/m_BtnBuyPlane", "tap GamingPanel/m_BtnBuyPlane", "wait 0.5",
               "tap GamingPanel/m_BtnAutoMerge", "tap AutoMergePanel/m_BtnAd", "wait 1.5");
            Assert.Equal(1, Data.gridInfo.Single().level);
            Assert.False(Btn("GamingPanel/m_BtnAutoMerge").interactable);
            // While auto merge runs its button is disabled and its fill image stays full, within a
            // 0.01 tolerance.
            Assert.InRange(Host.Find("GamingPanel/m_ImgAutoMergeFill").GetComponent<Image>().fillAmount, 0.99f, 1f);
        }

        [Fact]
        public void J24_PlaneDroppedOnTheBinIsDeletedOrReturned()
        {
            Start();
            // The first plane is dropped on the bin and confirmed, which deletes it; the second is
            // dropped and refused, which leaves it at level 0 in cell 1 with its prefab still
            // attached.
            Do("tap GamingPanel/m_BtnBuyPlane", "tap GamingPanel/m_BtnBuyPlane", "wait 0.5",
               $"drag {Cells}0 GamingPanel/DeletePlane", "tap DeletePanel/m_BtnYes",
               $"drag {Cells}1 GamingPanel/DeletePlane", "tap DeletePanel/m_BtnNo");
            Assert.Null(LevelAt(0));
            Assert.Equal(0, LevelAt(1));
            Assert.NotNull(Host.Find(Cells + "1").GetComponent<GridItem>().PlanePrefab);
        }

        [Fact]
        public void J25_WheelSpinsThreeFreeTimesThenForDiamonds()
        {
            Start();
            // Raising the grade first lets the wheel button open the wheel panel.
            Data.AddGrade(1);
            Do("tap GamingPanel/m_BtnWheel");
            for (int i = 0; i < 3; i++)
            {
                // Clearing the last message before each spin means a non-null message afterwards,
                // or an opened reward panel, comes from that spin.
                TSingleton<FloatMessage>.S.ShowMsg(null);
                Do("tap WheelPanel/m_BtnSpin");
                Assert.True(TSingleton<FloatMessage>.S.lastMessage != null || IsOpen(UIID.RewardPanel));
            }
            Assert.Equal("0", Text("WheelPanel/m_TxtFreeCount"));
            SetDiamonds(4);
            // Four diamonds leave the spin button disabled once the free spins are gone, and five
            // enable it.
            Assert.False(Btn("WheelPanel/m_BtnSpin").interactable);
            SetDiamonds(5);
            TSingleton<FloatMessage>.S.ShowMsg(null);
            Do("tap WheelPanel/m_BtnSpin");
            bool diamondReward = TSingleton<FloatMessage>.S.lastMessage == TDLanguageTable.Get("wheelDiamondReward");
            // The final balance is 5 minus WHEEL_COST, plus 5 more only when this spin showed the
            // diamond reward message.
            Assert.Equal(5 - Define.WHEEL_COST + (diamondReward ? 5 : 0), Data.diamonds);
        }

        [Fact]
        public void J26_SaveAndLoadKeepTheProgress()
        {
            Start();
            Data.AddGrade(1);
            // Progress is built across several systems before the restart: grade, sign claim, two
            // planes, a ground upgrade paid from 30 diamonds, 7 experience and the sound toggle.
            Do("tap SignPanel/m_BtnGetNormal", "tap GamingPanel/m_BtnBuyPlane", "tap GamingPanel/m_BtnBuyPlane");
            SetDiamonds(30);
            Do("tap GamingPanel/m_BtnGroundUp", "tap GroundUpPanel/m_BtnUp", "wait 2");
            Data.AddExp(new BigInteger(7));
            Do("tap GamingPanel/m_BtnSetting", "tap SettingPanel/m_TogSound");
            var coins = PlayerInfoMgr.playerCoins.ToString();
            var exp = Data.currentExp;
            // Planes are snapshotted as an "id:level" list so the order and content of the grid
            // can be compared after the reload.
            var planes = string.Join(",", Data.gridInfo.Select(g => g.id + ":" + g.level));
            Restart();
            Assert.Equal(coins, PlayerInfoMgr.playerCoins.ToString());
            // Diamonds are checked against the fixed 10 rather than a snapshot taken before the
            // restart.
            Assert.Equal(10, Data.diamonds);
            Assert.Equal(planes, string.Join(",", Data.gridInfo.Select(g => g.id + ":" + g.level)));
            Assert.Equal(0, LevelAt(0));
            Assert.Equal(1, Data.grade);
            Assert.Equal(exp, Data.currentExp);
            Assert.Equal(1, Data.groundLevel);
            Assert.Equal(0, Data.signData.signId);
            Assert.Equal(TaskStateEnum.Active, Data.taskData.lstDailyTasks[0].state);
            Assert.False(AudioMgr.S.isSoundEnable);
            // Cell 0 must get its plane prefab rebuilt from the loaded data, not only its level
            // back.
            Assert.NotNull(Host.Find(Cells + "0").GetComponent<GridItem>().PlanePrefab);
        }

        [Fact]
        public void J27_BestPlaneOf40OpensTheSurpriseForASecond()
        {
            Start();
            // Adding a level 40 plane opens the surprise panel, which is gone again 1.1 s later.
            MergeMgr.S.AddNewPlane(40);
            Assert.True(IsOpen(UIID.SurprisePanel));
            Do("wait 1.1");
            Assert.False(IsOpen(UIID.SurprisePanel));
            // Two planes of the top level do not merge.
            MergeMgr.S.AddNewPlane(40);
            // The drag of cell 0 onto cell 1 must leave both planes at 40, because level 40 is the
            // top level.
            Do($"drag {Cells}0 {Cells}1", "wait 0.5");
            Assert.Equal(40, LevelAt(0));
            Assert.Equal(40, LevelAt(1));
        }
    }
}
