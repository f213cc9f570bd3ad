// The start: does the Unity player's part. Starts the game server stand-in, builds the scene, runs
// frames in real time and takes typed commands (see README). Arguments "approve" and "debug" set
// the device stand-in's channel config and debug flag.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    /// <summary>
    /// Two threads share this queue: the reader thread fills it and the frame loop takes one line
    /// per frame, which is why it is concurrent.
    /// </summary>
    static readonly ConcurrentQueue<string> commands = new ConcurrentQueue<string>();
    /// <summary>
    /// The reader thread sets this flag at end of input. The loop ends only once the queue is empty
    /// and the flag is set, so lines read before EOF still run.
    /// </summary>
    static volatile bool inputDone;
    /// <summary>
    /// Time on the stopwatch (seconds) before which no command is taken. Frames keep stepping
    /// meanwhile.
    /// </summary>
    static double waitUntil;

    public static void Main(string[] args)
    {
        AndroidDevice.IsApprove = args.Contains("approve") ? 1 : 0;
        AndroidDevice.IsDebug = args.Contains("debug");
        string setting = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "Data", "setting.json"));
        using GameServer.Server server = new GameServer.Server(new JSONObject(setting)["server"].str, Application.persistentDataPath);
        server.Start();
        SceneBuilder.Build();
        // The reader is a background thread, so a ReadLine still blocking does not keep the
        // process alive after Main returns.
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) commands.Enqueue(line);
            inputDone = true;
        }) { IsBackground = true }.Start();

        Stopwatch clock = Stopwatch.StartNew();
        double last = 0;
        while (true)
        {
            Thread.Sleep(20);
            double now = clock.Elapsed.TotalSeconds;
            // The step gets the measured time, not the 20 ms asked for. If a frame took 35 ms,
            // Host.Step receives 0.035.
            Host.Step((float)(now - last));
            last = now;
            // While a wait is running, frames step but no command is taken. The loop also cannot
            // end during a wait.
            if (now < waitUntil) continue;
            if (commands.TryDequeue(out string command)) Run(command, now);
            else if (inputDone) break;
        }
    }

    static void Run(string line, double now)
    {
        // Repeated spaces are collapsed. A blank line returns without echo.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        Console.WriteLine("> " + line);
        try
        {
            switch (words[0])
            {
                case "wait":
                    // For example, "wait 1.5" at now = 10 sets waitUntil to 11.5. A missing number
                    // throws, and the catch below reports it.
                    waitUntil = now + double.Parse(words[1]);
                    break;
                case "click":
                    // A click only searches active components. It only fires when the button is
                    // active in the hierarchy and interactable.
                    Button button = (Button)Member(words[1], false);
                    if (button.gameObject.activeInHierarchy && button.interactable) button.onClick.Invoke();
                    else Console.WriteLine("not clickable: " + words[1]);
                    break;
                case "open":
                case "close":
                    // Open and close include inactive objects, so closed screens can be found. The
                    // member may be a GameObject or a Component.
                    object target = Member(words[1], true);
                    (target as GameObject ?? ((Component)target).gameObject).SetActive(words[0] == "open");
                    break;
                case "call":
                    Call(words[1], words.Skip(2).ToArray());
                    break;
                case "show":
                    Show();
                    break;
                default:
                    Console.WriteLine("commands: wait <s> | click <Type>.<button> | open|close <Type>.<field> | call <Type>.<Method> [args] | show");
                    break;
            }
        }
        catch (Exception e)
        {
            // Reflection's Invoke wraps a thrown exception, so the inner message is printed when
            // there is one.
            Console.WriteLine("error: " + (e.InnerException ?? e).Message);
        }
    }

    /// <summary>The n-th component of a type, written Type or Type[n]; active ones unless asked.</summary>
    static Component Find(string spec, bool includeInactive)
    {
        string name = spec.Split('[')[0];
        // "PassUI[1]" gives name PassUI and index 1. "PassUI" alone gives index 0. An index past
        // the match count throws.
        int index = spec.Contains('[') ? int.Parse(spec.Split('[', ']')[1]) : 0;
        // The name is looked up in the game's assembly first, then as a UnityEngine.UI type.
        Type type = typeof(GameManager).Assembly.GetType(name) ?? typeof(Button).Assembly.GetType("UnityEngine.UI." + name);
        return (Component)Object.FindObjectsOfType(type, includeInactive)[index];
    }

    /// <summary>A field or property, written Type.member.</summary>
    static object Member(string spec, bool includeInactive)
    {
        // The spec is split at the last dot. Without a dot, dot is -1 and Substring throws, which
        // Run prints as an error.
        int dot = spec.LastIndexOf('.');
        Component c = Find(spec.Substring(0, dot), includeInactive);
        string member = spec.Substring(dot + 1);
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        // Fields are tried before properties. Non-public members count too.
        FieldInfo field = c.GetType().GetField(member, flags);
        return field != null ? field.GetValue(c) : c.GetType().GetProperty(member, flags).GetValue(c);
    }

    static void Call(string spec, string[] args)
    {
        int dot = spec.LastIndexOf('.');
        Component c = Find(spec.Substring(0, dot), false);
        string name = spec.Substring(dot + 1);
        // GetMethods lists only public methods. The first one taken has the name, at least as many
        // parameters as arguments, and no more required parameters than arguments. With one
        // argument, Init(int, string title = "") matches: 2 ≥ 1 and 1 required ≤ 1.
        MethodInfo method = c.GetType().GetMethods().First(m => m.Name == name && m.GetParameters().Length >= args.Length && m.GetParameters().Count(p => !p.IsOptional) <= args.Length);
        // Missing trailing arguments take their defaults. "null" becomes null. int and bool
        // parameters are parsed. Anything else is passed as the raw word.
        object[] values = method.GetParameters().Select((p, i) => i >= args.Length ? p.DefaultValue : args[i] == "null" ? null
            : p.ParameterType == typeof(int) ? int.Parse(args[i]) : p.ParameterType == typeof(bool) ? (object)bool.Parse(args[i]) : args[i]).ToArray();
        object result = method.Invoke(c, values);
        if (method.ReturnType != typeof(void)) Console.WriteLine("= " + result);
    }

    static void Show()
    {
        GameManager game = GameManager.GetInstance();
        GameData.Data data = game.GetGameData().data;
        Console.WriteLine($"energy {game.energy}, level {game.lv}, red packets {data.fake_packet}, cash {data.total_packet}, blocks {game.HaveStar()}");
        // Only direct children of Canvas with activeSelf set are printed as open screens.
        Transform canvas = GameObject.Find("Canvas").transform;
        for (int i = 0; i < canvas.childCount; i++)
        {
            GameObject screen = canvas.GetChild(i).gameObject;
            if (screen.activeSelf) Console.WriteLine("  " + screen.name + ": " + string.Join(" | ", Texts(screen.transform)));
        }
    }

    static string[] Texts(Transform t)
    {
        Text text = t.GetComponent<Text>();
        string[] own = text != null && text.text != "" ? new[] { text.text.Replace("\n", " ") } : new string[0];
        // Depth first: the node's own non-empty text with newlines made spaces, then each active
        // child in order. Inactive branches are skipped whole.
        return own.Concat(Enumerable.Range(0, t.childCount).Select(t.GetChild).Where(c => c.gameObject.activeSelf).SelectMany(Texts)).ToArray();
    }
}
