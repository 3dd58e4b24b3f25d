// The example host: does Unity's part for the scripts. It builds the persistent objects of the first
// scene, sets the age, registers one builder per scene with the stand-in's SceneManager and runs the
// typed commands (see README.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using OBTAVEL_Prototype;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>Marks a static method that builds the scene of that name.</summary>
[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
public class SceneAttribute : Attribute
{
    public readonly string Name;

    public SceneAttribute(string name)
    {
        Name = name;
    }
}

public static class Host
{
    private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    /// <summary>Resets the engine, builds the boot objects, sets the age and loads the scene.</summary>
    public static void Start(string scene, string age)
    {
        Engine.Reset();
        foreach (MethodInfo method in typeof(Host).Assembly.GetTypes().SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)))
        {
            foreach (SceneAttribute attribute in method.GetCustomAttributes<SceneAttribute>())
            {
                SceneManager.Register(attribute.Name, (Action)Delegate.CreateDelegate(typeof(Action), method));
            }
        }
        GameObject boot = new GameObject("Boot");
        UnityEngine.Object.DontDestroyOnLoad(boot);
        boot.AddComponent<SceneLoader>();
        boot.AddComponent<MapController>();
        boot.AddComponent<KeyListener>();
        GameModeController gameMode = boot.AddComponent<GameModeController>();
        if (age == "easy")
        {
            gameMode.SetEasyMode();
        }
        else
        {
            gameMode.SetHardMode();
        }
        SceneManager.LoadScene(scene);
        Engine.Step();
    }

    /// <summary>Runs several commands, one a line.</summary>
    public static void Run(string script)
    {
        foreach (string line in script.Split('\n'))
        {
            Command(line);
        }
    }

    /// <summary>Runs one typed command.</summary>
    public static void Command(string line)
    {
        // A name with spaces is quoted ("Main Camera"); show takes the rest of the line as it is.
        string[] words = Regex.Matches(line, "\"[^\"]*\"|\\S+").Select(word => word.Value.Trim('"')).ToArray();
        if (words.Length == 0 || words[0].StartsWith("#"))
        {
            return;
        }
        try
        {
            switch (words[0])
            {
                case "wait":
                    Engine.Run(float.Parse(words[1], Inv));
                    break;
                case "tap":
                    Vector2 point = words.Length > 2 ? Screen(new Vector3(float.Parse(words[1], Inv), float.Parse(words[2], Inv))) : Screen(words[1]);
                    HostInput.PointerDown(point);
                    Frames(2);
                    HostInput.PointerUp(point);
                    Frames(2);
                    break;
                case "drag":
                    Drag(Screen(words[1]), Screen(words[2]));
                    break;
                case "key":
                    HostInput.KeyDown((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
                    Frames(1);
                    break;
                case "scene":
                    SceneLoader.Instance.SwitchToScene((Scenes)Enum.Parse(typeof(Scenes), words[1]));
                    Frames(1);
                    break;
                case "call":
                    Call(Find(words[1]), words[2], words.Skip(3).ToArray());
                    Frames(1);
                    break;
                case "show":
                    Transform shown = Find(string.Join(" ", words.Skip(1))).transform;
                    Trace.Write(string.Format(Inv, "show {0} pos={1} rot={2} scale={3} active={4}", shown.name, shown.position, shown.eulerAngles, shown.localScale, shown.gameObject.activeInHierarchy));
                    break;
                case "seed":
                    UnityEngine.Random.InitState(int.Parse(words[1], Inv));
                    break;
                default:
                    Trace.Write("unknown command: " + line.Trim());
                    break;
            }
        }
        catch (Exception exception) when (exception is not OutOfMemoryException)
        {
            Trace.Write("command failed: " + line.Trim() + ": " + (exception.InnerException ?? exception).Message);
        }
    }

    /// <summary>The object of that name, active ones first; "name#2" is the second of that name (clones share one).</summary>
    public static GameObject Find(string name)
    {
        string[] parts = name.Split('#');
        int skip = parts.Length == 2 ? int.Parse(parts[1], Inv) - 1 : 0;
        Transform found = Engine.AllIncludingInactive<Transform>().Where(t => t.name == parts[0]).OrderBy(t => t.gameObject.activeInHierarchy ? 0 : 1).Skip(skip).FirstOrDefault();
        if (found == null)
        {
            throw new ArgumentException("no object named " + name);
        }
        return found.gameObject;
    }

    private static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Step();
        }
    }

    /// <summary>An object's name or a world point "x,y" as a screen point of the main camera.</summary>
    private static Vector2 Screen(string where)
    {
        string[] xy = where.Split(',');
        return xy.Length == 2 ? Screen(new Vector3(float.Parse(xy[0], Inv), float.Parse(xy[1], Inv))) : Screen(Find(where).transform.position);
    }

    private static Vector2 Screen(Vector3 world)
    {
        return Camera.main.WorldToScreenPoint(world);
    }

    /// <summary>Press, move over several frames, release.</summary>
    private static void Drag(Vector2 from, Vector2 to)
    {
        HostInput.PointerDown(from);
        Frames(2);
        for (int i = 1; i <= 20; i++)
        {
            HostInput.PointerMove(Vector2.Lerp(from, to, i / 20f));
            Frames(1);
        }
        Frames(2);
        HostInput.PointerUp(to);
        Frames(2);
    }

    /// <summary>Calls Component.Method on the object, as a UI button or an editor menu would.</summary>
    private static void Call(GameObject target, string componentAndMethod, string[] args)
    {
        string[] parts = componentAndMethod.Split('.');
        Component component = target.GetComponents<Component>().FirstOrDefault(c => c.GetType().Name == parts[0]);
        if (component == null)
        {
            throw new ArgumentException(target.name + " has no " + parts[0]);
        }
        MethodInfo method = component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            .FirstOrDefault(m => m.Name == parts[1] && m.GetParameters().Length == args.Length);
        MemberInfo member = component.GetType().GetMember(parts[1], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).FirstOrDefault(m => m is FieldInfo || m is PropertyInfo);
        if (method == null && member != null && args.Length < 2)
        {
            // A field or property is read (no argument) or set (one), as the inspector would.
            FieldInfo field = member as FieldInfo;
            PropertyInfo property = member as PropertyInfo;
            if (args.Length == 1)
            {
                object value = Argument(field != null ? field.FieldType : property.PropertyType, args[0]);
                if (field != null)
                {
                    field.SetValue(component, value);
                }
                else
                {
                    property.SetValue(component, value);
                }
                return;
            }
            Trace.Write(target.name + " " + componentAndMethod + " = " + Shown(field != null ? field.GetValue(component) : property.GetValue(component)));
            return;
        }
        if (method == null)
        {
            throw new ArgumentException(parts[0] + " has no " + parts[1] + " taking " + args.Length + " arguments");
        }
        object[] values = method.GetParameters().Select((p, i) => Argument(p.ParameterType, args[i])).ToArray();
        object result = method.Invoke(component, values);
        if (method.ReturnType != typeof(void))
        {
            Trace.Write(target.name + " " + componentAndMethod + " = " + Shown(result));
        }
    }

    /// <summary>An object by its name, a collection as its elements, anything else as invariant text.</summary>
    private static string Shown(object value)
    {
        if (value is System.Collections.IEnumerable items && !(value is string))
        {
            return "[" + string.Join(", ", items.Cast<object>().Select(Shown)) + "]";
        }
        return value is UnityEngine.Object o ? (o ? o.name : "null") : value == null ? "null" : Convert.ToString(value, Inv);
    }

    private static object Argument(Type type, string text)
    {
        if (typeof(Component).IsAssignableFrom(type))
        {
            return Find(text).GetComponent(type);
        }
        if (type == typeof(GameObject))
        {
            return Find(text);
        }
        if (type.IsEnum)
        {
            return Enum.Parse(type, text);
        }
        return Convert.ChangeType(text, type, Inv);
    }
}
