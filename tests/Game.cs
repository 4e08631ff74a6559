using System;
using System.IO;
using Xunit;

// The game's statics and singletons live for the whole process, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the host does, in a fresh save folder, past the loading screen.</summary>
public static class Game
{
    public static GameHost Start(string save = null, bool pastLoading = true)
    {
        save ??= Path.Combine(Path.GetTempPath(), "carmerge-" + Guid.NewGuid().ToString("N"));
        var host = new GameHost(save);
        if (pastLoading) host.Wait(3);
        return host;
    }

    public static UIFP Lobby => UIManager.Instance.FindPanle<UIFP>(UIPanelType.START_PAGE);
}
