/*
 * Entry point that runs one named job against the engine and prints timestamped lines. It also
 * gives the jobs shared helpers: a fixed-step frame loop, reflection-based setting of serialized
 * fields, child creation, tree walking and lookup by type and name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// The frame step, a power of two so that frame times add up exactly.
    /// </summary>
    public const float Step = 1f / 64f;

    /// <summary>
    /// Each key is the usage line. Its first word names the job, each '&lt;' marks a required
    /// argument and brackets mark an optional one.
    /// </summary>
    static readonly Dictionary<string, Action<string[]>> jobs = new Dictionary<string, Action<string[]>>
    {
        { "credits [seconds]", a => CreditsJob.Run(a.Length > 0 ? float.Parse(a[0], CultureInfo.InvariantCulture) : CreditsJob.Seconds) },
        { "prize <gold> <confirm|cancel|escape>", a => PrizeJob.Run(uint.Parse(a[0]), a[1]) },
        { "tornado <activeGirl> <unlockedGirls>", a => TornadoJob.Run(a[0], a[1]) },
        { "agreements <terms|privacy> <online|offline> [language]", a => AgreementsJob.Show(AgreementsJob.Build(a[1] == "online", a.Length > 2 ? a[2] : "English"), a[0]) },
        { "dialogue <activeGirl> <line>...", a => DialogueJob.Run(a[0], a.Skip(1).ToArray()) },
        { "ad <platform>", a => AdJob.Run(Enum.Parse<RuntimePlatform>(a[0])) }
    };

    public static int Main(string[] _args)
    {
        // When no job matches, FirstOrDefault yields a default pair whose Value is null. Empty
        // arguments match nothing.
        KeyValuePair<string, Action<string[]>> job = jobs.FirstOrDefault(j => j.Key.Split(' ')[0] == _args.FirstOrDefault());
        // The arguments, counting the job name, must outnumber the '<' signs. For example, "prize
        // <gold> <confirm|cancel|escape>" has two, so it needs three.
        if (job.Value == null || _args.Length <= job.Key.Count(c => c == '<'))
        {
            Console.WriteLine("jobs: " + string.Join(" | ", jobs.Keys));
            return 1;
        }
        job.Value(_args.Skip(1).ToArray());
        return 0;
    }

    public static void Run(float _seconds, Action _afterFrame = null)
    {
        // The time becomes a rounded whole number of frames: 0.5 s is 32 frames, and under half a
        // step runs none.
        for (int frame = 0; frame < Math.Round(_seconds / Step); frame++)
        {
            Engine.RunFrame(Step);
            if (_afterFrame != null) _afterFrame();
        }
    }

    public static void Print(string _line)
    {
        Console.WriteLine(Time.time.ToString("F2") + " " + _line);
    }

    /// <summary>
    /// Sets a serialized field, as the engine does when it loads a scene or prefab.
    /// </summary>
    public static T Set<T>(T _component, string _field, object _value)
    {
        FieldInfo field = null;
        // GetField does not return a base class's private fields, so the search climbs the type
        // chain. Public fields never match, and an unknown name fails once BaseType reaches null.
        for (Type type = _component.GetType(); field == null; type = type.BaseType) field = type.GetField(_field, BindingFlags.Instance | BindingFlags.NonPublic);
        field.SetValue(_component, _value);
        return _component;
    }

    public static GameObject Make(string _name, Transform _parent, params Type[] _components)
    {
        GameObject go = new GameObject(_name, _components);
        // Passing false keeps the new object's local position, rotation and scale as they were
        // made.
        go.transform.SetParent(_parent, false);
        return go;
    }

    public static IEnumerable<Transform> Tree(Transform _root)
    {
        // Depth-first, each node before its children. A root with children A (holding A1) and B
        // gives root, A, A1, B.
        return Enumerable.Range(0, _root.childCount).SelectMany(i => Tree(_root.GetChild(i))).Prepend(_root);
    }

    public static T Find<T>(string _name = null) where T : Component
    {
        // A null name matches the first object of that type found.
        return UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(c => _name == null || c.name == _name);
    }
}
