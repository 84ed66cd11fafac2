using System.IO;
using UnityEngine;
using Xunit;

// The frame driver and the game's singletons are static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StartTests
{
    [Fact]
    public void RootComponentDrivesMainFrameIntoUpdateScreenFromItsView()
    {
        // Server addresses come from the device's debug config, pointed at this machine.
        string debugConf = Path.Combine(Application.persistentDataPath, "debugconf.txt");
        File.WriteAllText(debugConf, "VersionServerUrl:127.0.0.1\nUpdateServerUrl:127.0.0.1\nSecondUpdateServerUrl:127.0.0.1\nServerListUrl:127.0.0.1\n");

        var scene = new GameObject("UERoot");
        scene.AddComponent<UERoot>();
        Assert.NotNull(UEMainFrame.Get());

        for (int i = 0; i < 5; i++)
        {
            PlayerLoop.RunFrame(1f / 30f);
        }
        Assert.Equal(UEMainFrame.CLIENT_STATE.UPDATE, UEMainFrame.Get().ClientState);

        // The update screen comes from its view, Resources/Update/DlgUpdate.prefab. No server allows
        // the update here, so its message box shows the error, titled from the update texts.
        Update.DlgUpdate dialog = Update.UEUpdate.Get().UpdateDialog;
        Assert.NotNull(dialog);
        Assert.True(dialog.gameObject.activeInHierarchy);
        Assert.True(dialog.MessageBox.gameObject.activeInHierarchy);
        Assert.Equal("Update failed", dialog.MessageBox._title.text);
        Assert.True(dialog.MessageBox._btnOKCenter.gameObject.activeInHierarchy);
        Assert.False(dialog.MessageBox._btnYes.gameObject.activeInHierarchy);
    }
}
