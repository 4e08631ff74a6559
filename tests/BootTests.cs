using System.Collections.Generic;
using System.Linq;
using Headless;
using UnityEngine;
using Xunit;
using static GameData.Dynamic;

public class BootTests
{
    [Fact]
    public void Loading_screen_fills_the_bar_then_opens_the_game_scene()
    {
        var host = Game.Start(pastLoading: false);
        var loading = Object.FindObjectOfType<SceneLoading>();
        host.Wait(0.2f);
        Assert.Equal("20%", loading.textLoading.text);
        Assert.Null(GameObject.Find("Canvas"));
        host.Wait(3);
        Assert.True(loading == null);
        Assert.Equal("100%", loading.textLoading.text);
        Assert.NotNull(GameObject.Find("Canvas/FP(Clone)"));
        Assert.DoesNotContain(Engine.Roots, r => r.name == "Loading");
    }

    [Fact]
    public void First_launch_wipes_the_save_and_opens_the_lobby_with_one_car()
    {
        var host = Game.Start(Game.Saved((STR_GOLD, "5"), (STR_LEVEL, 9)));
        var lobby = Game.Lobby;
        Assert.InRange((int)Gold, 8888, 8888 + 40);
        Assert.Equal(new[] { 1, 0 }, cells.Take(2));
        Assert.All(cells.Skip(2), c => Assert.Equal(-1, c));
        Assert.Equal("第1关", lobby.textLevel.text);
        Assert.Equal("10/秒", lobby.textGoldAddSpeed.text);
        Assert.Equal("0元", lobby.mGameMoney.text);
        Assert.StartsWith("8.9k", lobby.textGold.text);
        Assert.True(lobby.goImgHandBtnStart.activeSelf);
        Assert.Single(UIManager.Instance.mPanelStack);
    }

    [Fact]
    public void A_parked_car_earns_its_output_each_interval_and_twice_under_double_income()
    {
        var host = Game.Start();
        var before = Gold;
        host.Wait(10);
        Assert.InRange((int)(Gold - before), 90, 110);

        var doubled = Game.Start(Game.Saved((STR_RED_MPNEY, false), (STR_CELL, new List<int> { 1, 0, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1 }),
            (STR_GOLD, "1000"), (STR_SEC_DOUBLE_REWARD, 100)));
        Assert.Equal("20/秒", Game.Lobby.textGoldAddSpeed.text);
        before = Gold;
        doubled.Wait(10);
        Assert.InRange((int)(Gold - before), 180, 220);

        Game.Start(Game.Saved((STR_RED_MPNEY, false), (STR_CELL, new List<int> { 50, 0, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1 })));
        var top = GameData.Static.tabSynthetize.data[49];
        var perSecond = MathTool.ToFEfloat(top.output_gold) / (top.gold_interval / 1000f);
        Assert.Equal(MathTool.ToFEString(perSecond) + "/秒", Game.Lobby.textGoldAddSpeed.text);
    }

    [Fact]
    public void Side_bar_stays_shut_during_the_guide_and_shows_its_red_dots()
    {
        Game.Start();
        var bar = Game.Lobby.sideBar;
        Assert.False(bar.btnShow.gameObject.activeSelf);
        Assert.True(bar.goRedPointerSignBtn.activeSelf);
        Assert.False(bar.goRedPointerTaskBtn.activeSelf);

        var host = Game.Start(Game.Saved((STR_RED_MPNEY, false), (STR_NEW_PLAYER, -1), (STR_NUM_BLEND_CAR, 5)));
        bar = Game.Lobby.sideBar;
        Assert.True(bar.btnShow.gameObject.activeSelf);
        Assert.True(bar.goRedPointerTaskBtn.activeSelf);
        Assert.True(bar.goRedPointerShowBtn.activeSelf);
        host.Click("Canvas/SignPage(Clone)/Back");
        var x = bar.transform.localPosition.x;
        var clicked = host.Click("Canvas/FP(Clone)/BG/SideBar/BtnShow");
        Assert.True(clicked.StartsWith("clicked"), clicked + "\n" + host.Show());
        host.Wait(0.5f);
        Assert.Equal(x + 100, bar.transform.localPosition.x, 2);
    }
}
