using System;
using System.IO;
using System.Reflection;
using Xunit;

// The game's statics and singletons live for the whole process, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the host does, in a fresh save folder, past the loading screen.</summary>
public static class Game
{
    public static string NewFolder() => Path.Combine(Path.GetTempPath(), "carmerge-" + Guid.NewGuid().ToString("N"));

    public static GameHost Start(string save = null, bool pastLoading = true)
    {
        Relaunch();
        var host = new GameHost(save ?? NewFolder());
        if (pastLoading) host.Wait(3);
        return host;
    }

    // A real start is a new process: drop the singletons that loaded the last save folder.
    static void Relaunch()
    {
        foreach (var type in new[] { typeof(GameShare_Data), typeof(GameShareRedInfoSender), typeof(GameWithdrawHistory), typeof(Coins_Flower) })
            type.GetField("mInstance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        ControlsBase<AdControl>.Depose();
        ControlsBase<WeChatContral>.Depose();
        ClickMoenyData.ChangingMoneyData.Value = 0;
        ClickMoenyData.WithdrawComplete.Value = 0;
        ClickMoenyData.AutoChangingIndex.Value = 1;
        ClickMoenyData.ChangeObj_Condition = null;
        UnityEngine.Time.timeScale = 1;
    }

    /// <summary>Writes saved values into a folder before the game starts there.</summary>
    public static string Saved(params (string key, object value)[] values)
    {
        var folder = NewFolder();
        Directory.CreateDirectory(folder);
        UnityEngine.Application.persistentDataPath = folder;
        foreach (var (key, value) in values)
            typeof(BayatGames.SaveGamePro.SaveGame).GetMethod("Save").MakeGenericMethod(value.GetType()).Invoke(null, new[] { key, value });
        return folder;
    }

    public static UIFP Lobby => UIManager.Instance.FindPanle<UIFP>(UIPanelType.START_PAGE);
}
