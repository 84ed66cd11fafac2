// Stand-in for the Unity player: what Unity does at start and nothing more. It makes the scene's root
// GameObject, adds the UERoot component (found by name in the Game assembly, as Unity finds a scene's
// scripts) and runs the engine stand-in's frame loop for --frames N frames at a fixed frame time. With
// --input FILE it delivers the user's input from that file between frames, as Unity's Input and NGUI's
// UICamera would (see Input below), and prints the screen in text on `show`.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;

static class Program
{
    const float FrameTime = 1f / 30f;

    static int Main(string[] args)
    {
        int frames = 300;
        string inputFile = null;
        int serverPort = 29000;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--frames" && i + 1 < args.Length && int.TryParse(args[i + 1], out frames)) i++;
            else if (args[i] == "--input" && i + 1 < args.Length) inputFile = args[++i];
            else if (args[i] == "--server-port" && i + 1 < args.Length && int.TryParse(args[i + 1], out serverPort)) i++;
            else { Console.Error.WriteLine("usage: UnityPlayer [--frames N] [--input FILE] [--server-port N]"); return 2; }
        }
        Input input = null;
        if (inputFile != null)
        {
            if (!File.Exists(inputFile))
            {
                Console.Error.WriteLine("no input file " + inputFile);
                return 2;
            }
            input = new Input(File.ReadAllLines(inputFile));
        }

        // The game reads its server addresses from the device's debugconf.txt (Platform.LoadDebugInfo);
        // here they point at this machine, never at the hosts the code names: every address is
        // 127.0.0.1 and every port the servers' stand-in's HTTP port (stubs/GameServer, --server-port).
        // ForceNoSDK: the game's own account and password login, no channel sign-in.
        string debugConf = Path.Combine(Application.persistentDataPath, "debugconf.txt");
        if (!File.Exists(debugConf))
        {
            StringBuilder conf = new StringBuilder();
            foreach (string server in new[] { "VersionServer", "UpdateServer", "SecondUpdateServer", "ServerList" })
                conf.Append(server).Append("Url:127.0.0.1\n").Append(server).Append("Port:").Append(serverPort).Append('\n');
            conf.Append("ForceNoSDK:true\n");
            File.WriteAllText(debugConf, conf.ToString());
        }

        Type root = Assembly.Load("Game").GetType("UERoot");
        if (root == null)
        {
            Console.Error.WriteLine("UERoot is not in the Game assembly");
            return 1;
        }
        GameObject scene = new GameObject("UERoot");
        scene.AddComponent(root);
        // The player's window has the focus from the start, which Unity tells the scene's scripts.
        scene.SendMessage("OnApplicationFocus", true, SendMessageOptions.DontRequireReceiver);

        string state = null;
        // A frame takes its time, as in Unity, so the game's frame-timed waits and the network's real
        // time agree.
        System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
        for (int frame = 0; frame < frames && !PlayerLoop.quitRequested; frame++)
        {
            long ahead = (long)(frame * FrameTime * 1000) - clock.ElapsedMilliseconds;
            if (ahead > 0) System.Threading.Thread.Sleep((int)ahead);
            if (input != null) input.BeforeFrame();
            PlayerLoop.RunFrame(FrameTime);
            UEMainFrame mainFrame = UEMainFrame.Get();
            string now = mainFrame == null ? "none" : mainFrame.ClientState.ToString();
            if (now != state)
            {
                state = now;
                Console.WriteLine("player: frame " + Time.frameCount + ", client state " + state);
            }
        }
        if (input != null) input.AtEnd();
        if (PlayerLoop.quitRequested) Console.WriteLine("player: the game quit (Application.Quit)");
        Console.WriteLine("player: ran " + Time.frameCount + " frames");
        Console.Out.Flush();
        // the game's own threads (a download still retrying) do not keep the player running
        Environment.Exit(0);
        return 0;
    }

    /// <summary>
    /// The user's input, one command a line, run in order between frames: wait N (frames), waitfor TEXT
    /// (frames until a line printed since the last waitfor contains TEXT), click PATH (a tap, as NGUI's
    /// UICamera gives it), press PATH and release PATH (a touch held on it, then lifted), type PATH TEXT (a
    /// UIInput's value; type PATH alone empties it), key NAME (a KeyCode down for one frame, up the next), show
    /// (each open dialog and the texts of its active labels),
    /// lowmemory (the host's low-memory message to the root, UERoot.OnReceiveLowMemoryWarning).
    /// PATH is an object's path from its dialog root, the first part being the dialog's name
    /// (DlgUpdate/MessageBox/ButtonOKCenter).
    /// </summary>
    class Input
    {
        readonly string[] mLines;
        int mNext;
        int mWaitFrames;
        string mWaitFor;
        KeyCode mKeyDown = KeyCode.None;

        public Input(string[] lines)
        {
            mLines = lines;
            Console.SetOut(new Output(Console.Out));
            Console.SetError(new Output(Console.Error));
        }

        public void BeforeFrame()
        {
            if (mKeyDown != KeyCode.None)
            {
                UnityEngine.Input.SetKey(mKeyDown, false);
                mKeyDown = KeyCode.None;
            }
            while (true)
            {
                if (mWaitFor != null)
                {
                    if (!Output.Find(mWaitFor)) return;
                    mWaitFor = null;
                }
                if (mWaitFrames > 0)
                {
                    mWaitFrames--;
                    return;
                }
                if (mNext >= mLines.Length) return;
                int number = ++mNext;
                string line = mLines[number - 1].Trim();
                if (line.Length == 0 || line[0] == '#') continue;
                Console.WriteLine("player: input " + number + ": " + line);
                try
                {
                    Run(line);
                }
                catch (Exception e)
                {
                    Console.WriteLine("player: input " + number + ": " + e.Message);
                }
            }
        }

        public void AtEnd()
        {
            if (mNext < mLines.Length || mWaitFrames > 0 || mWaitFor != null)
                Console.WriteLine("player: the frames ran out before input line " + mNext + " was done");
        }

        void Run(string line)
        {
            int space = line.IndexOf(' ');
            string command = space < 0 ? line : line.Substring(0, space);
            string rest = space < 0 ? string.Empty : line.Substring(space + 1).Trim();
            switch (command)
            {
                case "wait":
                    if (!int.TryParse(rest, out mWaitFrames) || mWaitFrames < 0) throw new FormatException("wait takes a number of frames");
                    break;
                case "waitfor":
                    if (rest.Length == 0) throw new FormatException("waitfor takes a text");
                    mWaitFor = rest;
                    break;
                case "click":
                    Click(rest);
                    break;
                case "press":
                    Press(rest, true);
                    break;
                case "release":
                    Press(rest, false);
                    break;
                case "type":
                    int gap = rest.IndexOf(' ');
                    string path = gap < 0 ? rest : rest.Substring(0, gap);
                    UIInput field = Find(path).GetComponent<UIInput>();
                    if (field == null) throw new InvalidOperationException(path + " is not a text field");
                    if (!field.gameObject.activeInHierarchy) throw new InvalidOperationException(path + " is not shown; nothing is typed");
                    field.value = gap < 0 ? string.Empty : rest.Substring(gap + 1);
                    break;
                case "key":
                    KeyCode key;
                    if (!Enum.TryParse(rest, out key) || key == KeyCode.None) throw new FormatException("no key " + rest);
                    UnityEngine.Input.SetKey(key, true);
                    mKeyDown = key;
                    mWaitFrames = 1;
                    break;
                case "show":
                    Show();
                    break;
                case "lowmemory":
                    // the host's low-memory message, which it sends to the root by name (UnitySendMessage)
                    GameObject.Find("UERoot").SendMessage("OnReceiveLowMemoryWarning", SendMessageOptions.DontRequireReceiver);
                    break;
                default:
                    throw new FormatException("no command " + command);
            }
        }

        // a touch held on the object (press) and lifted over it (release), as UICamera sends them: the press
        // alone, then the release and the click
        static void Press(string path, bool pressed)
        {
            GameObject go = Touched(path);
            go.SendMessage("OnPress", pressed, SendMessageOptions.DontRequireReceiver);
            if (!pressed)
                go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        }

        // what UICamera does for a tap on the object's collider: the press, the release, the click
        static void Click(string path)
        {
            GameObject go = Touched(path);
            go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
            go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
            go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        }

        // the object a touch lands on, hovered, with the touch's point at its position
        static GameObject Touched(string path)
        {
            GameObject go = Find(path);
            if (!go.activeInHierarchy) throw new InvalidOperationException(path + " is not shown; the tap goes nowhere");
            Collider collider = go.GetComponent<Collider>();
            if (collider == null) throw new InvalidOperationException(path + " has no collider; the tap goes nowhere");
            if (!collider.enabled) throw new InvalidOperationException(path + " has its collider disabled; the tap goes nowhere");
            UICamera.hoveredObject = go;
            // the tap lands on the object's position, where NGUI's raycast would have hit it
            RaycastHit hit = new RaycastHit();
            hit.point = go.transform.position;
            UICamera.lastHit = hit;
            UICamera.lastWorldPosition = hit.point;
            return go;
        }

        // the open dialogs, as the UI shows them: each DlgPanel on an active object
        static List<DlgPanel> OpenDialogs()
        {
            return new List<DlgPanel>(UnityEngine.Object.FindObjectsOfType<DlgPanel>());
        }

        static string DialogName(DlgPanel dlg)
        {
            return string.IsNullOrEmpty(dlg.PanelName) ? dlg.gameObject.name : dlg.PanelName;
        }

        static GameObject Find(string path)
        {
            int slash = path.IndexOf('/');
            string name = slash < 0 ? path : path.Substring(0, slash);
            List<DlgPanel> open = OpenDialogs();
            for (int i = open.Count - 1; i >= 0; i--)
            {
                if (DialogName(open[i]) != name) continue;
                if (slash < 0) return open[i].gameObject;
                Transform t = open[i].transform.Find(path.Substring(slash + 1));
                if (t != null) return t.gameObject;
            }
            throw new InvalidOperationException("no object " + path + " in an open dialog");
        }

        static void Show()
        {
            StringBuilder sb = new StringBuilder();
            List<DlgPanel> open = OpenDialogs();
            if (open.Count == 0) sb.Append("show: no dialog is open\n");
            foreach (DlgPanel dlg in open)
            {
                sb.Append("show: ").Append(DialogName(dlg)).Append('\n');
                foreach (UILabel label in dlg.GetComponentsInChildren<UILabel>())
                {
                    if (string.IsNullOrEmpty(label.text)) continue;
                    // a dialog inside this one shows its own labels
                    if (label.gameObject.GetComponentInParent<DlgPanel>() != dlg) continue;
                    sb.Append("show:   ").Append(PathIn(dlg.transform, label.transform)).Append(": ").Append(label.text.Replace("\n", "\\n")).Append('\n');
                }
                // a button's red point is art with no text: it is named when it shows
                foreach (DlgButton button in dlg.GetComponentsInChildren<DlgButton>())
                    if (button.IsRedPointNodeShow() && button.gameObject.GetComponentInParent<DlgPanel>() == dlg)
                        sb.Append("show:   ").Append(PathIn(dlg.transform, button.transform)).Append(": (red point)\n");
            }
            Console.Write(sb.ToString());
        }

        static string PathIn(Transform root, Transform t)
        {
            string path = t.name;
            for (Transform p = t.parent; p != null && p != root; p = p.parent) path = p.name + "/" + path;
            return path;
        }
    }

    /// <summary>A console stream, its lines kept (with those of the other stream) for waitfor.</summary>
    class Output : TextWriter
    {
        static readonly List<string> sLines = new List<string>();
        static int sSeen;
        readonly TextWriter mOut;
        readonly StringBuilder mLine = new StringBuilder();

        public Output(TextWriter output) { mOut = output; }

        public override Encoding Encoding { get { return mOut.Encoding; } }

        public override void Write(char value)
        {
            lock (sLines)
            {
                mOut.Write(value);
                if (value == '\n')
                {
                    sLines.Add(mLine.ToString());
                    mLine.Length = 0;
                }
                else if (value != '\r') mLine.Append(value);
            }
        }

        public override void Write(string value)
        {
            if (value == null) return;
            lock (sLines)
            {
                foreach (char c in value) Write(c);
            }
        }

        public override void Flush() { mOut.Flush(); }

        /// <summary>True when a line printed since the last match contains the text; later searches start after it.</summary>
        public static bool Find(string text)
        {
            lock (sLines)
            {
                // the player's echo of the input lines is not the game's output
                for (int i = sSeen; i < sLines.Count; i++)
                    if (sLines[i].Contains(text) && !sLines[i].StartsWith("player: input "))
                    {
                        sSeen = i + 1;
                        return true;
                    }
                return false;
            }
        }
    }
}
