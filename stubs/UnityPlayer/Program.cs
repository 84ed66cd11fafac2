// Stand-in for the Unity player: what Unity does at start and nothing more. It makes the scene's root
// GameObject, adds the UERoot component (found by name in the Game assembly, as Unity finds a scene's
// scripts) and runs the engine stand-in's frame loop for --frames N frames at a fixed frame time.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;

static class Program
{
    const float FrameTime = 1f / 30f;

    static int Main(string[] args)
    {
        int frames = 300;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--frames" && i + 1 < args.Length && int.TryParse(args[i + 1], out frames)) i++;
            else { Console.Error.WriteLine("usage: UnityPlayer [--frames N]"); return 2; }
        }

        // The game reads its server addresses from the device's debugconf.txt (Platform.LoadDebugInfo);
        // here they point at this machine, never at the hosts the code names.
        string debugConf = Path.Combine(Application.persistentDataPath, "debugconf.txt");
        if (!File.Exists(debugConf))
        {
            File.WriteAllText(debugConf, "VersionServerUrl:127.0.0.1\nUpdateServerUrl:127.0.0.1\nSecondUpdateServerUrl:127.0.0.1\nServerListUrl:127.0.0.1\n");
        }

        Type root = Assembly.Load("Game").GetType("UERoot");
        if (root == null)
        {
            Console.Error.WriteLine("UERoot is not in the Game assembly");
            return 1;
        }
        GameObject scene = new GameObject("UERoot");
        scene.AddComponent(root);

        string state = null;
        for (int frame = 0; frame < frames && !PlayerLoop.quitRequested; frame++)
        {
            PlayerLoop.RunFrame(FrameTime);
            UEMainFrame mainFrame = UEMainFrame.Get();
            string now = mainFrame == null ? "none" : mainFrame.ClientState.ToString();
            if (now != state)
            {
                state = now;
                Console.WriteLine("player: frame " + Time.frameCount + ", client state " + state);
            }
        }
        Console.WriteLine("player: ran " + Time.frameCount + " frames");
        return 0;
    }
}
