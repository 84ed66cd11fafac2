using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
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

    [Fact]
    public void UpdateStartsEachDownloadOnceThePreviousThreadHasEnded()
    {
        // The update's files come one after another: Tick hands on a result as soon as the download
        // thread has set it, so the next download starts while that thread is still returning, and
        // waits for its end (.NET cannot abort a thread).
        const int count = 100;
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        Thread server = new Thread(() =>
        {
            byte[] answer = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 2\r\nConnection: close\r\n\r\nok");
            for (int i = 0; i < count; i++)
            {
                using (NetworkStream stream = new NetworkStream(listener.AcceptSocket(), true))
                {
                    StreamReader reader = new StreamReader(stream);
                    while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                    stream.Write(answer, 0, answer.Length);
                }
            }
        });
        server.IsBackground = true;
        server.Start();

        string dir = Path.Combine(Application.persistentDataPath, "DownloadTest") + "/";
        Directory.CreateDirectory(dir);
        Update.UEHttpDownLoadMan downloader = new Update.UEHttpDownLoadMan(dir);
        int done = 0;
        for (int i = 0; i < count; i++)
        {
            Update.UEDownLoadParam param = new Update.UEDownLoadParam();
            param.URL = "http://127.0.0.1:" + port + "/file" + i;
            param.FilePathName = dir + "file";
            param.MaxTry = 5;
            param.ResultCallBack = succed => { Assert.True(succed); done++; };
            Assert.True(downloader.DownLoadAsynchronous(param));
            while (done == i)
            {
                downloader.Tick();
            }
        }
        listener.Stop();
        Assert.Equal("ok", File.ReadAllText(dir + "file"));
    }
}
