/*
 * Runs the game without a device: it builds and starts the scene, then reads commands from
 * standard input until input ends or Engine.quitting is set. Run dispatches each line on its first
 * word. Input commands set touch, axis, key, advert or memory state and then advance fixed 1/60 s
 * frames through Frames. show and click reach into scene objects by reflection through Resolve,
 * which walks dotted paths, and show prints the result as text with Describe. Every line printed
 * goes through CollapsingWriter, so a run of identical lines shows once with a count.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

/// <summary>
/// The start: does the host's part of the engine. It builds scene 0, then runs frames with the
/// input that it reads from standard input, one command a line (see the README). PlayerPrefs are
/// kept in the file named by the first argument, as on a device.
/// </summary>
public static class Program
{
    /// <summary>
    /// Every frame advances by this fixed step, and wait turns seconds into a frame count with it.
    /// </summary>
    const float FrameTime = 1f / 60f;

    public static void Main(string[] args)
    {
        // Wrapping happens before anything is printed, so every later Console.WriteLine in the run
        // is collapsed.
        Console.SetOut(new CollapsingWriter(Console.Out));
        PlayerPrefs.Open(args.Length > 0 ? args[0] : null);
        Scene.Load();
        string line;
        // The loop also ends when a frame sets Engine.quitting, even if commands remain.
        while (!Engine.quitting && (line = Console.ReadLine()) != null)
        {
            // Only the exception types listed below are reported as "? line: message" before the
            // loop moves on; any other exception ends the program.
            try
            {
                Run(line);
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException || e is MissingMemberException || e is TargetInvocationException)
            {
                Console.WriteLine("? " + line + ": " + e.Message);
            }
        }
        // Flushing prints the repeat count still pending for the last line, which would otherwise
        // never appear.
        Console.Out.Flush();
    }

    /// <summary>Runs one command line.</summary>
    public static void Run(string line)
    {
        // Text after '#' is ignored, and blank or comment-only lines do nothing; a missing
        // argument later raises IndexOutOfRangeException, which Main reports.
        string[] words = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        switch (words[0])
        {
            case "frames":
                Frames(int.Parse(words[1]));
                break;
            case "wait":
                // Example: "wait 0.5" gives 0.5 / (1/60) = 30 frames.
                Frames((int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / FrameTime));
                break;
            case "swipe":
                Swipe(words[1]);
                break;
            case "tap":
                int taps = int.Parse(words[1]);
                // A tap holds one touch at (500, 500) for one frame as Began, then one frame as
                // Ended, both carrying the given tap count.
                foreach (var phase in new[] { TouchPhase.Began, TouchPhase.Ended })
                {
                    Input.SetTouches(new Touch { position = new Vector2(500, 500), phase = phase, tapCount = taps });
                    Frames(1);
                }
                break;
            case "axis":
                Input.SetAxis(words[1], float.Parse(words[2], CultureInfo.InvariantCulture));
                break;
            case "key":
                // The key stays down for the given number of frames (default 1) and is released
                // after them, without running an extra frame.
                var key = Enum.Parse<KeyCode>(words[1]);
                Input.SetKey(key, true);
                Frames(words.Length > 2 ? int.Parse(words[2]) : 1);
                Input.SetKey(key, false);
                break;
            case "click":
                Click(words[1], words.Skip(2).ToArray());
                break;
            case "show":
                Console.WriteLine(words[1] + " = " + Show(words[1]));
                break;
            case "pref":
                if (words.Length > 2)
                {
                    // A value containing '.' is stored as a float, anything else as an int.
                    if (words[2].Contains('.')) PlayerPrefs.SetFloat(words[1], float.Parse(words[2], CultureInfo.InvariantCulture));
                    else PlayerPrefs.SetInt(words[1], int.Parse(words[2]));
                }
                float f = PlayerPrefs.GetFloat(words[1]);
                // A non-zero float reading is printed; otherwise the int reading under the same
                // key is printed.
                Console.WriteLine("pref " + words[1] + " = " + (f != 0 ? f.ToString(CultureInfo.InvariantCulture) : PlayerPrefs.GetInt(words[1]).ToString()));
                break;
            case "ad":
                // The result name is matched without regard to case.
                Advertisement.SetNextResult(Enum.Parse<ShowResult>(words[1], true));
                break;
            case "memory":
                SystemInfo.graphicsMemorySize = int.Parse(words[1]);
                break;
            default:
                throw new ArgumentException("unknown command");
        }
    }

    /// <summary>What `show` prints for TYPE.FIELD[.MEMBER...].</summary>
    public static string Show(string path)
    {
        // The path is split on '.' and resolved from its first segment, then the value found is
        // turned into text.
        return Describe(Resolve(path.Split('.')));
    }

    static void Frames(int count)
    {
        // Stops early once a frame sets Engine.quitting.
        for (int i = 0; i < count && !Engine.quitting; i++) Engine.Frame(FrameTime);
    }

    /// <summary>
    /// One finger, 100 px that way: down, two moves and up, a frame each. Like a real finger it
    /// drifts 2 px across the way it goes.
    /// </summary>
    static void Swipe(string direction)
    {
        // Any word other than the four directions throws ArgumentException, which Main reports.
        var way = direction == "left" ? new Vector2(-1, 0) : direction == "right" ? new Vector2(1, 0) : direction == "up" ? new Vector2(0, 1) : direction == "down" ? new Vector2(0, -1) : throw new ArgumentException("left, right, up or down");
        var start = new Vector2(500, 500);
        float[] distances = { 0, 50, 100, 100 };
        for (int i = 0; i < distances.Length; i++)
        {
            var phase = i == 0 ? TouchPhase.Began : i == distances.Length - 1 ? TouchPhase.Ended : TouchPhase.Moved;
            // The drift is 0, 1, 2 and 2 px across the four steps. Example for "left": (500,500),
            // (450,499), (400,498), (400,498); the last Moved and the Ended touch share one
            // position.
            float drift = distances[i] / 50;
            Input.SetTouches(new Touch { position = new Vector2(start.x + way.x * distances[i] + way.y * drift, start.y + way.y * distances[i] + way.x * drift), phase = phase, tapCount = 1 });
            Frames(1);
        }
    }

    /// <summary>A button press: TYPE.METHOD, or a method of an object that a field of TYPE holds, with its arguments.</summary>
    static void Click(string path, string[] arguments)
    {
        var parts = path.Split('.');
        object target = Resolve(parts.Take(parts.Length - 1).ToArray());
        // Everything before the last segment names the target. The method is the first public one
        // with that name and the same number of parameters as there are arguments.
        var method = target.GetType().GetMethods().FirstOrDefault(m => m.Name == parts[parts.Length - 1] && m.GetParameters().Length == arguments.Length)
            ?? throw new MissingMethodException(path);
        // Each argument string is converted to its parameter's type with the invariant culture, so
        // "0.5" parses the same way everywhere.
        var values = method.GetParameters().Select((p, i) => Convert.ChangeType(arguments[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
        method.Invoke(target, values);
    }

    /// <summary>
    /// Walks TYPE.MEMBER...: TYPE is a component of the scene or an engine class (QualitySettings),
    /// a member is a field, a property, a method without arguments, or a component of the object.
    /// </summary>
    static object Resolve(string[] path)
    {
        // A scene component found by name is used first. Otherwise the name is looked up as a
        // UnityEngine type in the engine's assembly, and value stays null, so the following
        // members are read as statics.
        object value = Engine.Find(path[0]);
        Type type = value?.GetType() ?? typeof(Engine).Assembly.GetType("UnityEngine." + path[0]) ?? throw new ArgumentException("no " + path[0] + " in the scene");
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
        foreach (var name in path.Skip(1))
        {
            var field = type.GetField(name, flags);
            var property = type.GetProperty(name, flags);
            // Lookup order is field, then property, then a method with no parameters, and last a
            // component by type name on the same GameObject, inactive ones included.
            var method = type.GetMethod(name, flags, Type.EmptyTypes);
            if (field != null) value = field.GetValue(value);
            else if (property != null) value = property.GetValue(value);
            else if (method != null) value = method.Invoke(value, null);
            else if (value is GameObject || value is Component)
            {
                var go = value as GameObject ?? ((Component)value).gameObject;
                value = go.GetComponentsInChildren<Component>(true).FirstOrDefault(c => c.gameObject == go && c.GetType().Name == name)
                    ?? throw new MissingMemberException(type.Name, name);
            }
            else throw new MissingMemberException(type.Name, name);
            // A null member ends the walk, so any later segments are ignored and null is returned.
            if (value == null) break;
            type = value.GetType();
        }
        return value;
    }

    /// <summary>
    /// Case order matters: Text, GameObject and Image print their state before the general cases.
    /// Floats use the invariant culture, so 0.5 prints as "0.5".
    /// </summary>
    static string Describe(object value)
    {
        switch (value)
        {
            case null: return "null";
            case Text text: return text.text;
            case GameObject go: return go.activeSelf ? "active" : "inactive";
            case Image image: return image.fillAmount.ToString(CultureInfo.InvariantCulture);
            case float number: return number.ToString(CultureInfo.InvariantCulture);
            // Strings are excluded so they print whole; other collections print their elements
            // recursively, e.g. an int array {1, 2} gives "[1, 2]".
            case System.Collections.IEnumerable list when !(value is string):
                return "[" + string.Join(", ", list.Cast<object>().Select(Describe)) + "]";
            default: return value.ToString();
        }
    }

    /// <summary>Prints a line that repeats at once only once, with how often it came, like the editor console's Collapse.</summary>
    sealed class CollapsingWriter : TextWriter
    {
        readonly TextWriter output;
        /// <summary>
        /// The last line printed, kept after a flush, so the same line after a different one prints
        /// again.
        /// </summary>
        string last;
        /// <summary>
        /// How many times the last line came again without being printed.
        /// </summary>
        int repeats;

        public CollapsingWriter(TextWriter output)
        {
            this.output = output;
        }

        /// <summary>
        /// Reports the wrapped writer's encoding.
        /// </summary>
        public override System.Text.Encoding Encoding { get { return output.Encoding; } }

        public override void WriteLine(string value)
        {
            // Example: three identical lines in a row print once, followed at the next different
            // line or flush by "(the line above 2 more times)".
            if (value == last)
            {
                repeats++;
                return;
            }
            Flush();
            output.WriteLine(value);
            last = value;
        }

        public override void WriteLine(object value)
        {
            // Routes object writes through the string overload so they are collapsed too.
            WriteLine(value?.ToString());
        }

        public override void Flush()
        {
            if (repeats > 0) output.WriteLine("  (the line above " + repeats + " more times)");
            // Resetting the count here keeps a count from being printed twice by a later flush.
            repeats = 0;
            output.Flush();
        }
    }
}
