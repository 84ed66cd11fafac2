using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using BelraVex;
using Xunit;

/// <summary>
/// A game on the main frame whose host user holds only the given managers (the binary and UI data
/// tables the full UEHostUser constructor reads are not in the repo). Each manager goes into the host
/// property of its type; Dispose puts the frame's previous game back.
/// </summary>
internal sealed class HostScope : IDisposable
{
    private readonly UEMainFrame frame;
    private readonly UEGame previous;
    public readonly UEGame Game;
    public readonly UEHostUser User;

    public HostScope(params object[] managers)
    {
        // What UEMainFrame.Awake sets up first, where no test has started the frame yet.
        UEMainFrame.CreateInstance();
        if (!BelraVexRoot.IsRunning)
            BelraVexRoot.InitRoot();
        frame = UEMainFrame.Get();
        previous = frame.Game;
        Game = new UEGame();
        frame.Game = Game;
        User = (UEHostUser)RuntimeHelpers.GetUninitializedObject(typeof(UEHostUser));
        foreach (object m in managers)
        {
            PropertyInfo slot = null;
            foreach (PropertyInfo p in typeof(UEHostUser).GetProperties())
                if (p.PropertyType == m.GetType())
                    slot = p;
            Assert.NotNull(slot);
            slot.SetValue(User, m);
        }
        Game.GameRun.HostUser = User;
    }

    public void Dispose()
    {
        frame.Game = previous;
    }
}
