/*
 * Static helpers that drive the host's scenes from tests. A scores stub server starts once on a
 * free loopback port. Load points the scene loader at that server before loading. Do and Until
 * advance play through the host's own command runner. The lookup and reflection helpers read
 * objects, UI text and private fields. Test parallelization is turned off because all tests share
 * this static state and the engine loop.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the host's scenes with the host's own commands and reads what the scripts set.</summary>
static class Play
{
    public static readonly string Server = StartServer();

    static string StartServer()
    {
        // Port 0 lets the OS pick a free port. The listener is stopped so the stub server can bind
        // the same port.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        string url = "http://localhost:" + ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Stubs.ScoresServer.Start(url + "/");
        return url;
    }

    public static void Load(string scene, string server = null)
    {
        Scenes.ServerURL = server ?? Server;
        // Clears any pending scene request so one left by an earlier test does not affect this
        // load.
        SceneManager.requested = null;
        Scenes.Load(scene);
    }

    public static bool Do(params string[] commands)
    {
        // All stops at the first command that returns false and reports false, so later commands
        // are skipped.
        return commands.All(Program.Run);
    }

    public static string Output(params string[] commands)
    {
        // The original writer is restored in finally so a throwing command cannot leave console
        // output redirected.
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try { Do(commands); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    /// <summary>Runs frames until done holds, for at most the given seconds.</summary>
    public static bool Until(Func<bool> done, float seconds = 20)
    {
        // The condition is checked before each 0.1-second step, so 20 seconds allows at most 200
        // steps. The result is the condition's value after the last step.
        for (float t = 0; t < seconds && !done(); t += 0.1f) Do("wait 0.1");
        return done();
    }

    /// <summary>
    /// Falls back to the engine loop's object list when GameObject.Find returns null.
    /// </summary>
    public static GameObject Get(string name) { return GameObject.Find(name) ?? EngineLoop.Objects.FirstOrDefault(o => o.name == name); }
    public static T Get<T>(string name) { return Get(name).GetComponent<T>(); }
    public static bool Open(string name) { return Get(name).activeInHierarchy; }
    public static string Text(string name) { return Get<Text>(name).text; }
    /// <summary>
    /// Reads the Text on the first child of the named row inside the panel.
    /// </summary>
    public static string Result(string panel, string row) { return Get(panel).transform.Find(row).GetChild(0).GetComponent<Text>().text; }

    public static object Field(object o, string name) { return FieldInfo(o, name).GetValue(o); }

    public static void SetField(object o, string name, object value)
    {
        FieldInfo f = FieldInfo(o, name);
        // Enum fields are converted with Enum.ToObject, so callers can pass the underlying number.
        f.SetValue(o, f.FieldType.IsEnum ? Enum.ToObject(f.FieldType, value) : value);
    }

    /// <summary>
    /// Finds only instance fields, public or not, declared on the runtime type.
    /// </summary>
    static FieldInfo FieldInfo(object o, string name) { return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic); }
}
