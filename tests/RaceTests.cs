using System;
using System.Collections.Generic;
using BayatGames.SaveGamePro;
using Headless;
using UnityEngine;
using Xunit;
using D = GameData.Dynamic;

/// <summary>The race (J20), losing it (J21), persistence (J2) and the new-player guide (J22).</summary>
public class RaceTests
{
    const string FP = "Canvas/FP(Clone)/BG/";
    const string End = "GameManager/Roads/0(Clone)/Finish/end";
    const string Fall = "move GameManager/Cars/Car(Clone) -50 -61 0";

    /// <summary>A save past the new-player packet, at this level, signed in today.</summary>
    static string SaveAt(int level) => Game.Saved((D.STR_RED_MPNEY, false), (D.STR_NEW_PLAYER, -1), (D.STR_LEVEL, level),
        (D.STR_GOLD, "1000"), (D.STR_HB, 12.5f), (D.STR_LV_CAR, 2),
        (D.STR_CELL, new List<int> { 2, 1, 0, 0, -1, -1, -1, -1, -1, -1, -1, -1 }), (D.STR_TIME_LAST_SIGN, DateTime.Now));

    static BasePanel Top => UIManager.Instance.mPanelStack.Peek();
    static Car RaceCar => GameManager.Instance.car;
    static T Panel<T>(UIPanelType t) where T : BasePanel => UIManager.Instance.FindPanle<T>(t);

    [Fact]
    public void J20_race_from_the_start_button_to_a_win()
    {
        var host = Game.Start(SaveAt(3));
        int errors = Engine.Exceptions.Count;
        var reward = 60 * D.GetGoldReward1Sce();
        Assert.Equal(MathTool.ToFEString((float)(reward / 60)) + "/秒", Game.Lobby.textGoldAddSpeed.text);

        host.Click(FP + "BtnStart");
        var page = Assert.IsType<GamePage>(Top);
        Assert.Equal(GameData.Static.tabLevelScene.data[3].blocks.Count + 1, GameManager.Instance.transform.GetChild(1).childCount);
        host.Wait(2.9f);
        Assert.False(RaceCar.isRun);
        host.Wait(0.2f);
        Assert.True(RaceCar.isRun);
        float x = RaceCar.transform.position.x;
        host.Wait(0.5f);
        Assert.InRange(x - RaceCar.transform.position.x, 10, 16);
        int shown = int.Parse(page.levelText.text.TrimEnd('%'));
        Assert.InRange(shown, GameManager.Instance.GetLevelNum() * 100 - 1, GameManager.Instance.GetLevelNum() * 100 + 1);

        host.Execute("press");
        Assert.Equal(MoveDir.Right, RaceCar.dir);
        Assert.False(RaceCar.keyStraight);
        host.Execute("release");
        Assert.Equal(MoveDir.Forward, RaceCar.dir);

        var gold = D.Gold;
        host.Execute("trigger " + End);
        Assert.True(CameraManager.Instance.isLeft); // level 3 ends on a z piece: the finish faces 180
        host.Wait(2);
        Assert.IsType<BoxWinGetGold>(Top);
        Assert.Equal(MathTool.ToFEString((float)reward), Panel<BoxWinGetGold>(UIPanelType.WINGETGOLD_PAGE).textGold.text);
        Assert.InRange(D.Gold - gold, reward, reward + 200);
        host.Wait(1.5f);
        Assert.Equal(4, SaveGame.Load(D.STR_LEVEL, 0));
        Assert.IsType<OpenHBPage>(Top);
        Assert.Equal(TypeHB.Win, OpenHBPage.type);
        host.Click("Canvas/OpenHBPage(Clone)/ADBtn");
        Assert.Equal("过关红包", Panel<GetMoneyPage>(UIPanelType.GETMONEY_PAGE).textType.text);
        host.Click("Canvas/GetMoneyPage(Clone)/exitBtn");
        Assert.Same(Game.Lobby, Top);
        Assert.Equal("第4关", Game.Lobby.textLevel.text);
        Assert.Equal(errors, Engine.Exceptions.Count);
    }

    [Fact]
    public void J21_loss_past_level_five_revives_once_at_the_revive_point_then_consoles()
    {
        var host = Game.Start(SaveAt(6));
        int errors = Engine.Exceptions.Count;
        host.Click(FP + "BtnStart");
        host.Wait(4);
        var revive = GameManager.Instance.transform.GetChild(1).GetChild(1).Find("Road/RevivePoint");
        host.Execute("trigger " + Engine.PathOf(revive));
        host.Execute(Fall);
        host.Wait(0.5f);
        var lose = Assert.IsType<LosePage>(Top);
        Assert.Equal("第6关", lose.textTitle.text);
        host.Click("Canvas/LosePage(Clone)/btnRevive");
        Assert.IsType<GamePage>(Top);
        Assert.True(GameManager.Instance.keyHasRevive);
        Assert.Equal(revive.position.x, RaceCar.transform.position.x, 3);
        Assert.Equal(revive.position.z, RaceCar.transform.position.z, 3);
        host.Wait(3.5f);
        Assert.True(RaceCar.isRun);

        float hb = D.HB;
        host.Execute(Fall);
        host.Wait(0.5f);
        var money = Assert.IsType<GetMoneyPage>(Top);
        Assert.Equal("安慰红包", money.textType.text);
        Assert.Equal(hb + GetMoneyPage.hbNum, D.HB, 3);
        host.Click("Canvas/GetMoneyPage(Clone)/superBagBtn");   // four shares in all, as shown
        Assert.Equal("+" + (GetMoneyPage.hbNum * 4).ToString("f2") + "<size=44>元</size>", money.textMoney.text);
        Assert.Equal(hb + 4 * GetMoneyPage.hbNum, D.HB, 3);
        host.Click("Canvas/GetMoneyPage(Clone)/exitBtn");
        Assert.Same(Game.Lobby, Top);
        Assert.Equal(6, D.Level);
        Assert.Equal(errors, Engine.Exceptions.Count);
    }

    [Theory]
    [InlineData(5)]
    [InlineData(6)]
    public void A_loss_up_to_level_five_reopens_the_guide_later_ones_count_down_to_home(int level)
    {
        var host = Game.Start(SaveAt(level));
        host.Click(FP + "BtnStart");
        host.Wait(4);
        host.Execute(Fall);
        host.Wait(0.5f);
        if (level <= 5)
        {
            Assert.Equal(BoxGuide.Type.Again, Assert.IsType<BoxGuide>(Top).type);
            host.Click("Canvas/BoxGuide(Clone)/Frame/btnStart");
            host.Wait(4);
            Assert.IsType<GamePage>(Top);
            Assert.True(RaceCar.isRun);
            return;
        }
        var lose = Assert.IsType<LosePage>(Top);
        Assert.True(lose.btnRevive.gameObject.activeSelf);
        host.Wait(3);
        Assert.False(lose.btnRevive.gameObject.activeSelf);
        host.Click("Canvas/LosePage(Clone)/btnBack");
        Assert.Same(Game.Lobby, Top);
        host.Wait(0.1f);
        Assert.Equal(0, GameManager.Instance.transform.GetChild(0).childCount + GameManager.Instance.transform.GetChild(1).childCount);
    }

    [Fact]
    public void Level_two_tips_take_a_tap_only_while_shown()
    {
        var host = Game.Start(SaveAt(2));
        host.Click(FP + "BtnStart");
        host.Wait(3.2f);
        var page = Panel<GamePage>(UIPanelType.GAME_PAGE);
        host.Execute("press");
        host.Execute("release");
        Assert.Equal(1, RaceCar.stageGuide);
        while (GameManager.Instance.GetLevelNum() < 0.25f) host.Wait(0.1f);
        Assert.True(page.goGuideTip2R.activeSelf);
        host.Execute("press");
        Assert.Equal(2, RaceCar.stageGuide);
        Assert.False(page.goGuideTip2R.activeSelf);
        while (GameManager.Instance.GetLevelNum() < 0.48f) host.Wait(0.1f);
        Assert.True(page.goGuideTip2L.activeSelf);
        host.Execute("release");
        Assert.Equal(3, RaceCar.stageGuide);
        Assert.False(page.goGuideTip2L.activeSelf);
    }

    [Fact]
    public void A_level_past_the_table_races_on_a_row_of_it()
    {
        UnityEngine.Random.InitState(7);
        var host = Game.Start(SaveAt(90));
        int errors = Engine.Exceptions.Count;
        host.Click(FP + "BtnStart");
        host.Wait(3.5f);
        Assert.True(RaceCar != null && RaceCar.isRun);
        Assert.Equal(errors, Engine.Exceptions.Count);
    }

    [Fact]
    public void J2_progress_and_settings_survive_a_restart_once_the_packet_is_taken()
    {
        var dir = SaveAt(4);
        var host = Game.Start(dir);
        host.Click(FP + "BtnBuyCar");
        host.Click(FP + "SideBar/BtnSetting");
        host.Wait(0.5f);
        host.Click("Canvas/BoxSetting(Clone)/Frame/btnVoice");
        var gold = D.Gold;
        var cells = string.Join(",", D.cells);
        Assert.StartsWith("2,1,1,", cells);
        Assert.False(D.keyMusic);

        Game.Start(dir);
        Assert.InRange(D.Gold, gold, gold + 300);
        Assert.Equal(cells, string.Join(",", D.cells));
        Assert.Equal(4, D.Level);
        Assert.Equal(12.5f, D.HB);
        Assert.False(D.keyMusic);
        Assert.Equal("第4关", Game.Lobby.textLevel.text);
    }

    [Fact]
    public void Launch_starts_afresh_until_the_packet_is_taken_and_a_new_day_resets_the_daily_counts()
    {
        var dir = SaveAt(4);
        SaveGame.Save(D.STR_RED_MPNEY, true);
        Game.Start(dir);
        Assert.Equal(1, D.Level);
        Assert.Equal("1,0,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1", string.Join(",", D.cells));
        Assert.InRange((int)D.Gold, 8888, 8988);

        dir = SaveAt(4);
        SaveGame.Save(D.STR_TIME, DateTime.Now.AddDays(-1));
        SaveGame.Save(D.STR_TASK, new List<bool> { true, true });
        SaveGame.Save(D.STR_NUM_BLEND_CAR, 3);
        SaveGame.Save(D.STR_TIMES_DOUBLE_REWARD, 2);
        Game.Start(dir);
        Assert.Equal(new List<bool> { false, false }, D.keysTask);
        Assert.Equal(0, D.numBlendCar);
        Assert.Equal(0, D.timesDoubleReward);
        Assert.Equal(4, D.Level);
        Assert.Equal(12.5f, D.HB);
    }

    [Fact]
    public void J22_guided_level_one_then_buy_and_merge_guides_unlock_every_cell()
    {
        var host = Game.Start();
        Assert.True(Game.Lobby.goImgHandBtnStart.activeSelf);
        host.Click(FP + "BtnStart");
        Assert.Equal(BoxGuide.Type.First, Assert.IsType<BoxGuide>(Top).type);
        host.Wait(1.5f);
        host.Click("Canvas/BoxGuide(Clone)/Frame/btnStart");
        host.Wait(5);
        Assert.Equal(0, Time.timeScale);
        Assert.True(Panel<GamePage>(UIPanelType.GAME_PAGE).goGuideTip2R.activeSelf);
        float x = RaceCar.transform.position.x;
        host.Wait(1);
        Assert.Equal(x, RaceCar.transform.position.x);

        int taps = 0;
        while (GameManager.Instance.GetLevelNum() < 0.85f)
        {
            if (Time.timeScale == 0)
            {
                host.Execute(RaceCar.stateGuide == StateTouch.Touch ? "press" : "release");
                Assert.Equal(1, Time.timeScale);
                taps++;
            }
            host.Wait(0.1f);
        }
        Assert.Equal(5, taps);
        host.Execute("trigger " + End);
        host.Wait(3.5f);
        Assert.IsType<OpenHBPage>(Top);
        Assert.Equal(TypeHB.NewPlayer, OpenHBPage.type);
        host.Click("Canvas/OpenHBPage(Clone)/ADBtn");
        Assert.Equal("新人红包", Panel<GetMoneyPage>(UIPanelType.GETMONEY_PAGE).textType.text);
        Assert.Equal(66.66f, D.HB, 3);
        host.Click("Canvas/GetMoneyPage(Clone)/exitBtn");
        Assert.False(SaveGame.Load(D.STR_RED_MPNEY, true));
        Assert.Equal(2, D.Level);
        Assert.Equal(2, D.keyNewPlayer);
        Assert.True(Game.Lobby.goImgHandBtnBuyCar.activeSelf);

        host.Click(FP + "BtnBuyCar");
        Assert.Equal(3, D.keyNewPlayer);
        Assert.True(Game.Lobby.goImgHandBlendCar.activeSelf);
        host.Execute("drag " + FP + "ParkingLot/Cell1 " + FP + "ParkingLot/Cell0");
        host.Wait(1);
        Assert.Equal(-1, SaveGame.Load(D.STR_NEW_PLAYER, 1));
        Assert.DoesNotContain(-1, D.cells);
        Assert.True(Game.Lobby.sideBar.btnShow.gameObject.activeSelf);
    }
}
