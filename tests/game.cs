/*
 * Gives every test a fresh run of the game. Console output goes into log so tests can assert on
 * it. restart nulls the static fields of each type in the game's and Engine's assemblies, reruns
 * their static initializers, points PlayerPrefs at this test's temporary file and calls
 * host.start. Tests drive the game with host.run commands, and Dispose restores the console and
 * deletes the file.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test as a fresh run of the game, with its own saved-data file, driven like the console.
/// </summary>
public class game : IDisposable
{
    static TextWriter console = Console.Out;
    protected StringWriter log = new StringWriter();
    string prefs = Path.GetTempFileName();

    public game()
    {
        Console.SetOut(log);
        CultureInfo.CurrentUICulture = CultureInfo.InvariantCulture;
        restart();
    }

    protected unsafe void restart()
    {
        foreach (Type t in new[] { typeof(GameManager), typeof(Engine) }.SelectMany(t => t.Assembly.GetTypes()).Where(t => !t.Name.StartsWith("<") && !t.IsGenericTypeDefinition))
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(f => !f.IsLiteral && !f.IsInitOnly))
                f.SetValue(null, null);
            // A static constructor runs only once per process, so it is called directly to redo
            // the field initializers after the fields were nulled.
            if (t.TypeInitializer != null)
                ((delegate*<void>)t.TypeInitializer.MethodHandle.GetFunctionPointer())();
        }
        PlayerPrefs.path = prefs;
        host.start();
    }

    protected string run(params string[] commands)
    {
        string status = null;
        foreach (string command in commands)
            status = host.run(command);
        return status;
    }

    /// <summary>
    /// Gives up silently after 3000 frames, so callers must check the state afterwards.
    /// </summary>
    protected void until(Func<bool> done)
    {
        for (int i = 0; i < 3000 && !done(); i++)
            run("frames 1");
    }

    protected static T find<T>(string path) where T : Component
    {
        return host.canvas.Find(path).GetComponent<T>();
    }

    protected static bool open(string path)
    {
        return host.canvas.Find(path).gameObject.activeInHierarchy;
    }

    protected static GameManager gm { get { return GameManager.instance; } }

    protected void play()
    {
        run("frames 2", "tap 300 300");
    }

    public void Dispose()
    {
        Console.SetOut(console);
        File.Delete(prefs);
    }
}
