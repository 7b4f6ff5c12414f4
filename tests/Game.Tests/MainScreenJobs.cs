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
            SetCoins(50);
            Assert.False(Btn("GamingPanel/m_BtnBuyPlane").interactable);
        }

        [Fact]
        public void J03_DragMergesTwoPlanesIntoNextLevel()
        {
            Start();
            Do("tap GamingPanel/m_BtnBuyPlane", "tap GamingPanel/m_BtnBuyPlane", "wait 0.5",
               $"drag {Cells}0 {Cells}1", "wait 0.5");
            Assert.Null(LevelAt(0));
            Assert.Equal(1, LevelAt(1));
            Assert.Equal(1, Data.maxPlaneLevel);
            Assert.Equal(1, Data.shooterLevel);
            Assert.True(IsOpen(UIID.UnlockPlanePanel));
        }

        [Fact]
        public void J04_DoubleTapMergesWithFirstFreePlaneOfItsLevel()
        {
            Start();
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
            int cut = 625 - Grass;
            Assert.True(cut >= 5);
            Assert.Equal((900 + cut).ToString(), PlayerInfoMgr.playerCoins.ToString());
            Assert.Equal(cut.ToString(), Data.currentExp);
        }

        [Fact]
        public void J06_TouchThrowsForAmmunition()
        {
            Start();
            Do("tap GamingPanel/m_BtnBuyPlane", "touch 540 960 0.5");
            Assert.Equal(147, Data.shootCount);
        }
    }
}
