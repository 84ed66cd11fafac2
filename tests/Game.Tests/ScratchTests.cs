using System;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class ScratchTests
{
    private readonly ITestOutputHelper output;
    public ScratchTests(ITestOutputHelper output) { this.output = output; }

    [Fact]
    public void OpenViews()
    {
        string names = Environment.GetEnvironmentVariable("SCRATCH_DLGS");
        if (string.IsNullOrEmpty(names)) return;
        using (new HostScope())
        {
            if (UIStage.GetUIStage(UIStage.UIStageType.Game) == null) UIStage.InitUIStage();
            UIConfigOnce();
            UIManager.Instance.ChangeStage(UIStage.UIStageType.None);
            foreach (string n in names.Split(','))
            {
                DlgPanel p = UEGlobal.GetUIMan().OpenDialog(n);
                output.WriteLine("== " + n + " " + (p != null));
                if (p == null) continue;
                string arg = Environment.GetEnvironmentVariable("SCRATCH_ARG");
                if (!string.IsNullOrEmpty(arg)) p.OperateCall(arg);
                for (int i = 0; i < 3; i++) PlayerLoop.RunFrame(1f / 30f);
                foreach (UILabel l in p.GetComponentsInChildren<UILabel>())
                    output.WriteLine("  " + l.name + ": " + l.text);
            }
        }
    }
    static bool done;
    static void UIConfigOnce() { if (!done) { done = true; if (DlgPanelMapping.GetTypeByName("DlgMain") == null) UIConfig.Register(); } }
}
