using System;
using System.Reflection;
using BelraVex;
using UnityEngine;
using Xunit;

/// <summary>
/// A game on the main frame with its data loaded as GAMELOGIN loads it (UEGame.Init over the app
/// package's bundles in StreamingAssets/), and the host user built as entering the world builds it
/// (UEGameRun.CreateHostPlayer: new UEHostUser(), then Init). Each manager given replaces the host's
/// own of its type. Dispose puts the frame's previous game back and releases the engine's resources, as
/// going back to UPDATE does (BelraVexRoot.Reset), so no later test finds the bundles loaded.
/// </summary>
internal sealed class HostScope : IDisposable
{
    private readonly UEMainFrame frame;
    private readonly UEGame previous;
    public readonly UEGame Game;
    public readonly UEHostUser User;

    public HostScope(params object[] managers)
    {
        LoadResources();
        frame = UEMainFrame.Get();
        previous = frame.Game;
        Game = new UEGame();
        frame.Game = Game;
        Assert.True(Game.Init());
        User = new UEHostUser();
        Game.GameRun.HostUser = User;
        User.Init();
        foreach (object m in managers)
        {
            PropertyInfo slot = null;
            foreach (PropertyInfo p in typeof(UEHostUser).GetProperties())
                if (p.PropertyType == m.GetType())
                    slot = p;
            Assert.NotNull(slot);
            slot.SetValue(User, m);
        }
    }

    /// <summary>
    /// Registers a dialog as UIConfig.Register does (once a process: a repeat throws), and lets
    /// dialogs of every stage open.
    /// </summary>
    public static void Register<T>() where T : DlgPanel
    {
        if (DlgPanelMapping.GetTypeByName(typeof(T).Name) == null)
        {
            if (UIStage.GetUIStage(UIStage.UIStageType.Game) == null)
                UIStage.InitUIStage();
            UIManager.Register<T>(UIStage.UIStageType.Game);
        }
        UIManager.Instance.ChangeStage(UIStage.UIStageType.None);
    }

    /// <summary>
    /// What GAMEINIT does (UEMainFrame): the resource manager reads the bundle index and pre-loads
    /// the start-up bundles, frame by frame, until the game data is ready.
    /// </summary>
    public static void LoadResources()
    {
        // What UEMainFrame.Awake sets up first, where no test has started the frame yet.
        UEMainFrame.CreateInstance();
        SDKMan.CreateInstance();
        if (!BelraVexRoot.IsRunning)
            BelraVexRoot.InitRoot();
        Assert.True(BelraVexRoot.ResMgr.InitResourceMan());
        for (int i = 0; i < 30 && !BelraVexRoot.ResMgr.IsGameDataInit(); i++)
        {
            PlayerLoop.RunFrame(1f / 30f);
            BelraVexRoot.Root.Update();
        }
        Assert.True(BelraVexRoot.ResMgr.IsGameDataInit());
    }

    public void Dispose()
    {
        frame.Game = previous;
        BelraVexRoot.Reset();
    }
}
