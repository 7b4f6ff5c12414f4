/*
 * Opens screens that normal play does not reach by itself, calling UIMgr.S.OpenPanel directly, and
 * checks the boss round, piggy bank, fly gift and several other panels. Each test calls Start,
 * sets balances directly, then taps named buttons and reads texts, toggles, images and Data.
 */
using Qarth;
using SydaTia.Game;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class UnopenedScreenJobs : GameTest
    {
        [Fact]
        public void J28_BossTimeRunsOutThenFailsWithoutTheAd()
        {
            Start();
            UIMgr.S.OpenPanel(UIID.BossPanel);
            // After the start and 1.1 s the clock reads 00:59; 59.5 s more run it out and open the
            // continue panel.
            Do("tap BossPanel/m_BtnBoss", "wait 1.1");
            Assert.Equal("00:59", Text("BossPanel/m_TxtBossTime"));
            Do("wait 59.5");
            Assert.True(IsOpen(UIID.ContinueBossPanel));
            // Without the ad, 4.1 s later the fail image shows, and the boss panel closes 2.5 s
            // after that.
            Do("wait 4.1");
            Assert.True(Host.Find("BossPanel/m_ImgLevelFail").activeSelf);
            Do("wait 2.5");
            Assert.False(IsOpen(UIID.BossPanel));
        }

        [Fact]
        public void J28_BossLawnCutInTimeSucceeds()
        {
            Start();
            UIMgr.S.OpenPanel(UIID.BossPanel);
            Do("tap BossPanel/m_BtnBoss", "wait 1");
            // Hitting every grass once with 1 damage clears the lawn in time and shows the success
            // image.
            foreach (var grass in GameplayMgr.S.trsRootEntity.GetComponentsInChildren<GrassBase>()) grass.Hit(new BigInteger(1));
            Assert.True(Host.Find("BossPanel/m_ImgLevelSuccess").activeSelf);
            Do("wait 2.5");
            Assert.False(IsOpen(UIID.BossPanel));
        }

        [Fact]
        public void J29_PiggyBankPaysItsCoinsForDiamonds()
        {
            Start();
            PlayerInfoMgr.AddPiggyCoins(new BigInteger(2500));
            SetDiamonds(10);
            UIMgr.S.OpenPanel(UIID.PiggyPanel);
            // 2500 piggy coins fill a quarter of the bar, so it is full at 10000.
            Assert.Equal(0.25f, Host.Find("PiggyPanel/m_ImgFill").GetComponent<Image>().fillAmount, 3);
            Do("tap PiggyPanel/m_BtnCollect");
            // Collecting spends all 10 diamonds and adds the 2500 to the starting 1000, giving
            // 3500.
            Assert.Equal("3500", PlayerInfoMgr.playerCoins.ToString());
            Assert.Equal(0, Data.diamonds);
            Assert.Equal("0", PlayerInfoMgr.playerPiggyCoins.ToString());
        }

        [Fact]
        public void J30_FlyGiftPanelRecordsTheGiftTime()
        {
            Start();
            SetDiamonds(29);
            UIMgr.S.OpenPanel(UIID.FlyGiftPanel);
            // 29 diamonds are refused and no gift time is stored; 30 are spent, the time is
            // recorded and the panel closes.
            Do("tap FlyGiftPanel/m_BtnCost");
            Assert.True(string.IsNullOrEmpty(Data.flyGiftTime));
            SetDiamonds(30);
            Do("tap FlyGiftPanel/m_BtnCost");
            Assert.Equal(0, Data.diamonds);
            Assert.False(string.IsNullOrEmpty(Data.flyGiftTime));
            Assert.False(IsOpen(UIID.FlyGiftPanel));
        }

        [Fact]
        public void J31_OtherScreensOpenAndDoWhatTheirCodeDoes()
        {
            Start();
            Data.AddGrade(1);
            UIMgr.S.OpenPanel(UIID.NodePanel);
            // At grade 1 the node list holds five cells with only Cell1 switched on.
            Assert.Equal(5, Host.Find("NodePanel/m_Scroll").transform.childCount);
            Assert.True(Host.Find("NodePanel/m_Scroll/Cell1/m_TogChange").GetComponent<Toggle>().isOn);
            Assert.False(Host.Find("NodePanel/m_Scroll/Cell2/m_TogChange").GetComponent<Toggle>().isOn);
            // The third argument of OpenPanel is the text that the guide panel shows.
            UIMgr.S.OpenPanel(UIID.GuideWordsPanel, null, "Max");
            Assert.Equal("Max", Text("GuideWordsPanel/m_TxtGuide"));
            UIMgr.S.OpenPanel(UIID.TaskPanel);
            Assert.True(Host.Find("TaskPanel/m_ToggleDaily").GetComponent<Toggle>().isOn);
            UIMgr.S.OpenPanel(UIID.TaskDoublePanel);
            Do("tap TaskDoublePanel/m_BtnClose");
            Assert.False(IsOpen(UIID.TaskDoublePanel));
            UIMgr.S.OpenPanel(UIID.IAPPanel);
            Do("tap IAPPanel/m_BtnCloseUI");
            Assert.False(IsOpen(UIID.IAPPanel));
        }
    }
}
