/*
 * Checks the main screen's core loop on a fresh save: buying planes into spawn cells, merging
 * them, cutting grass for coins and experience, spending and refilling ammunition, grading up and
 * ground upgrades. Each test starts the game, drives it through Host commands and asserts on
 * GameData, PlayerInfoMgr and the text of UI objects found by path. The expected numbers follow
 * from the starting state of 1000 coins, 150 shots and 625 grass pieces.
 */
using Qarth;
using SydaTia.Game;
using Xunit;

namespace Game.Tests
{
    public class MainScreenJobs : GameTest
    {
        [Fact]
        public void J01_StartLoadsSaveTablesAndMainScreen()
        {
            Start();
            Assert.Equal("1000", PlayerInfoMgr.playerCoins.ToString());
            Assert.Equal(0, Data.diamonds);
            Assert.Equal(0, Data.grade);
            Assert.Equal("1000", Text("GamingPanel/m_TxtCoin"));
            Assert.Equal("0", Text("GamingPanel/m_TxtDiamond"));
            Assert.Equal("1", Text("GamingPanel/m_TxtGradeCount"));
            Assert.Equal("150/150", Text("GamingPanel/m_TxtShootCount"));
            Assert.Equal("100", Text("GamingPanel/m_BtnBuyPlane/m_TxtPrice"));
            Assert.Equal("5", Text("GamingPanel/m_TransLevelItems/Level4/m_TxtLevel"));
            Assert.Equal(625, Grass);
            Assert.NotNull(GameplayMgr.S.trsRootEntity.Find("Shooter(Clone)"));
            Assert.False(IsOpen(UIID.LogoPanel));
        }

        [Fact]
        public void J02_BuyPlanePaysAndFillsLowestFreeCell()
        {
            Start();
            Do("tap GamingPanel/m_BtnBuyPlane");
            Assert.Equal("900", PlayerInfoMgr.playerCoins.ToString());
            Assert.Equal(0, LevelAt(0));
            Assert.Equal("110", Text("GamingPanel/m_BtnBuyPlane/m_TxtPrice"));
            // 50 coins is below the 110 price, so the buy button must turn non-interactable.
            SetCoins(50);
            Assert.False(Btn("GamingPanel/m_BtnBuyPlane").interactable);
        }

        [Fact]
        public void J03_DragMergesTwoPlanesIntoNextLevel()
        {
            Start();
            // Two level-0 planes land in cells 0 and 1; dragging 0 onto 1 merges them into a
            // level-1 plane in cell 1 and empties cell 0.
            Do("tap GamingPanel/m_BtnBuyPlane", "tap GamingPanel/m_BtnBuyPlane", "wait 0.5",
               $"drag {Cells}0 {Cells}1", "wait 0.5");
            Assert.Null(LevelAt(0));
            Assert.Equal(1, LevelAt(1));
            Assert.Equal(1, Data.maxPlaneLevel);
            Assert.Equal(1, Data.shooterLevel);
            Assert.True(IsOpen(UIID.UnlockPlanePanel));
            // An unknown effect name must be tolerated, because the test fails if this call
            // throws.
            EffectControl.S.PlayUiEffect("NoSuchEffect", null, null);
        }

        [Fact]
        public void J04_DoubleTapMergesWithFirstFreePlaneOfItsLevel()
        {
            Start();
            // Double-tapping cell 1 merges it with cell 0, the other plane of the same level, and
            // the result lands on the tapped cell.
            Do("tap GamingPanel/m_BtnBuyPlane", "tap GamingPanel/m_BtnBuyPlane", "wait 0.5",
               $"doubletap {Cells}1", "wait 0.5");
            Assert.Null(LevelAt(0));
            Assert.Equal(1, LevelAt(1));
        }

        [Fact]
        public void J05_ThrownWeaponsCutGrassForCoinsAndExperience()
        {
            Start();
            Do("tap GamingPanel/m_BtnBuyPlane", "wait 3");
            // Each cut grass piece pays one coin and one experience point: if 7 are cut, coins go
            // from 900 to 907 and currentExp reads "7".
            int cut = 625 - Grass;
            Assert.True(cut >= 5);
            Assert.Equal((900 + cut).ToString(), PlayerInfoMgr.playerCoins.ToString());
            Assert.Equal(cut.ToString(), Data.currentExp);
            foreach (var grass in GameplayMgr.S.trsRootEntity.GetComponentsInChildren<GrassBase>()) grass.Hit(new BigInteger(-1));
            Do("wait 0.7");
            Assert.InRange(Grass, 600, 625);
        }

        [Fact]
        public void J06_TouchThrowsForAmmunition()
        {
            Start();
            // Holding a touch at screen point 540,960 for half a second spends three shots, so 150
            // falls to 147.
            Do("tap GamingPanel/m_BtnBuyPlane", "touch 540 960 0.5");
            Assert.Equal(147, Data.shootCount);
        }
    
        [Fact]
        public void J07_RefillAmmunitionForDiamondsOrByAd()
        {
            Start();
            SetDiamonds(3);
            Do("tap GamingPanel/m_BtnBuyPlane");
            // With the ammunition emptied, the next touch opens FillBullectPanel, and its cost
            // button takes all 3 diamonds to refill to 150.
            Data.UpdateShootCount(-150);
            Do("touch 540 960 0.1", "tap FillBullectPanel/m_BtnCost");
            Assert.Equal(150, Data.shootCount);
            Assert.Equal(0, Data.diamonds);
            Assert.False(IsOpen(UIID.FillBullectPanel));
            // This leaves 150 - 120 = 30 shots and no diamonds, yet the main-screen button must
            // still refill to 150.
            Data.UpdateShootCount(-120);
            Do("wait 0.1", "tap GamingPanel/m_BtnFillBullect");
            Assert.Equal(150, Data.shootCount);
        }

        [Fact]
        public void J08_FullExperienceGradesUpThroughTheUnlockGrassPanel()
        {
            Start();
            // 100 experience fills grade 0; Up raises the grade to 1, resets currentExp to "0" and
            // regrows the full lawn with Grass1 pieces.
            Data.AddExp(new BigInteger(100));
            Assert.True(IsOpen(UIID.UnlockGrassPanel));
            Do("tap UnlockGrassPanel/m_BtnUp", "wait 1");
            Assert.Equal(1, Data.grade);
            Assert.Equal("0", Data.currentExp);
            Assert.Equal("2", Text("GamingPanel/m_TxtGradeCount"));
            Assert.True(Host.Find("GamingPanel/m_BtnWheel").activeSelf);
            Assert.True(IsOpen(UIID.SignPanel));
            Assert.Equal(625, Grass);
            Assert.StartsWith("Grass1", GameplayMgr.S.trsRootEntity.GetComponentInChildren<GrassBase>().name);
            // The grade is still 1 at the end, so by then neither the second Up, which opens the
            // wheel, nor Low has raised it.
            Data.AddExp(new BigInteger(600));
            Do("tap UnlockGrassPanel/m_BtnUp");
            Assert.True(IsOpen(UIID.WheelPanel));
            Data.AddExp(new BigInteger(3000));
            Do("tap UnlockGrassPanel/m_BtnLow");
            Assert.Equal(1, Data.grade);
        }

        [Fact]
        public void J09_GroundUpgradeRaisesTheMoneyRate()
        {
            Start();
            Do("tap GamingPanel/m_BtnGroundUp");
            Assert.Equal("X1", Text("GroundUpPanel/m_TxtCurrentRate"));
            Assert.Equal("X1.5", Text("GroundUpPanel/m_TxtNextRate"));
            Assert.False(Btn("GroundUpPanel/m_BtnUp").interactable);
            SetDiamonds(25);
            // The upgrade costs 20 diamonds (25 leaves 5) and lifts the rate from X1 to X1.5.
            Do("tap GroundUpPanel/m_BtnUp", "wait 1.1");
            Assert.Equal(1, Data.groundLevel);
            Assert.Equal(5, Data.diamonds);
            Assert.Equal("X1.5", Text("GamingPanel/m_TxtRewardRate"));
            // AddGroundLevel reaches level 2 without paying; there the next rate reads X2 and the
            // button stays disabled even with 50 diamonds.
            Data.AddGroundLevel();
            SetDiamonds(50);
            Do("tap GamingPanel/m_BtnGroundUp");
            Assert.Equal("X2", Text("GroundUpPanel/m_TxtNextRate"));
            Assert.False(Btn("GroundUpPanel/m_BtnUp").interactable);
        }
    }
}
