using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static GameData.Dynamic;

public class FrameworkTests
{
    static CanvasGroup Group(UIPanelType type) => UIManager.Instance.GetPanel(type).GetComponent<CanvasGroup>();

    [Fact]
    public void Panel_stack_pauses_the_top_clears_on_request_and_goes_back()
    {
        Game.Start();
        var ui = UIManager.Instance;
        var settings = ui.GetPanel(UIPanelType.SETTING_PAGE);
        Assert.Equal(0, Group(UIPanelType.SETTING_PAGE).alpha);

        ui.PushPanel(UIPanelType.SETTING_PAGE);
        Assert.Equal(2, ui.mPanelStack.Count);
        Assert.Same(settings, ui.mPanelStack.Peek());
        Assert.False(Group(UIPanelType.START_PAGE).interactable);
        Assert.Equal(1, Group(UIPanelType.SETTING_PAGE).alpha);

        ui.BackToLastPanel();
        Assert.Single(ui.mPanelStack);
        Assert.True(Group(UIPanelType.START_PAGE).interactable);
        Assert.Equal(0, Group(UIPanelType.SETTING_PAGE).alpha);

        ui.PushPanel(UIPanelType.SETTING_PAGE, true);
        Assert.Equal(new BasePanel[] { settings }, ui.mPanelStack);
        Assert.Equal(0, Group(UIPanelType.START_PAGE).alpha);
    }

    [Fact]
    public void Timers_tick_while_time_is_left_and_complete_once()
    {
        var host = Game.Start();
        int ticks = 0, done = 0;
        TimerManager.Instance.AddTimer("test", new Timer(0.5f, () => ticks++, () => done++));
        host.Wait(1);
        Assert.Equal(1, done);
        Assert.InRange(ticks, 25, 35);
        TimerManager.Instance.AddTimer("test", new Timer(9, null, null));
        host.Wait(1);
        Assert.Equal(2, done);
    }
}
