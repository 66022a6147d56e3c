// The example host: the part of the engine that loads a scene and feeds it the player's taps. It builds
// each level's objects in code (Menu, Fight), runs 1/60 s frames and reads one command a line from stdin.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Reads arguments in pairs; a flag in the last position has no value and is ignored. The save
    /// directory defaults to "save", and the method always returns 0.
    /// </summary>
    public static int Main(string[] args)
    {
        string save = "save", scene = null;
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--save") save = args[i + 1];
            if (args[i] == "--scene") scene = args[i + 1];
        }
        Run(Console.In, save, scene);
        return 0;
    }

    // scene "select" starts on the old selector's scene instead of the menu.
    public static void Run(TextReader input, string saveDir, string scene = null)
    {
        Engine.Clear();
        // Seeding Random with 1 and fixing the platform, screen size (1280x720) and frame step
        // (1/60 s) make every run with the same input play out the same way.
        UnityEngine.Random.InitState(1);
        Application.platform = RuntimePlatform.Android;
        Application.persistentDataPath = Path.GetFullPath(saveDir);
        Directory.CreateDirectory(Application.persistentDataPath);
        Screen.width = 1280;
        Screen.height = 720;
        Engine.FrameStep = 1f / 60f;
        // The level builder accepts a negative index together with a scene name, so a name like
        // "Scene3" resolves to level 4.
        Engine.LevelBuilder = Build;
        Build(0, scene);
        // One frame runs before any command is read, so the scene's objects have started by then.
        Engine.Frame();
        Play(input);
    }

    // Reads the player's commands until the input ends or the game quits.
    public static void Play(TextReader input)
    {
        string line;
        // Blank lines and lines starting with "#" are skipped. A failing command prints "error:"
        // with its message, and reading goes on.
        while (!Engine.QuitRequested && (line = input.ReadLine()) != null)
        {
            string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) continue;
            try
            {
                Command(words);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
        }
    }

    static int s_level;

    static void Build(int index, string name)
    {
        // A name starting with "Scene" maps to the number after it plus one; any other name maps
        // to 0.
        if (index < 0) index = name.StartsWith("Scene") ? int.Parse(name.Substring(5)) + 1 : 0;
        s_level = index;
        // "select" wins over the index, and otherwise level 0 is the menu and every other level is
        // a fight.
        if (name == "select") Select.Build();
        else if (index == 0) Menu.Build();
        else Fight.Build(index);
        // Waking after the whole build activates every root together.
        Scene.Wake();
    }

    static void Command(string[] words)
    {
        switch (words[0])
        {
            case "click":
                // Usage is "click Type.method [arg]"; every command except show and unknown ones
                // runs one frame afterwards.
                Click(words[1], words.Length > 2 ? words[2] : null);
                Engine.Frame();
                break;
            case "drag":
                Vector2 centre = new Vector2(Screen.width / 2f, Screen.height / 2f);
                // The touch is added at the screen centre, 640,360 at this size, with the two
                // given numbers as its second vector.
                Input.AddTouch(centre, new Vector2(float.Parse(words[1]), float.Parse(words[2])), TouchPhase.Moved);
                Engine.Frame();
                break;
            case "key":
                Input.Press((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
                Engine.Frame();
                break;
            case "slide":
                Slide(words[1], float.Parse(words[2]));
                Engine.Frame();
                break;
            case "wait":
                // Seconds are turned into frames: "wait 0.5" is 0.5/(1/60) = 30 frames. The loop
                // stops early once a quit is requested.
                int frames = Mathf.RoundToInt(float.Parse(words[1]) / Engine.FrameStep);
                for (int i = 0; i < frames && !Engine.QuitRequested; i++) Engine.Frame();
                break;
            case "show":
                Show();
                break;
            default:
                Console.WriteLine("unknown command: " + words[0]);
                break;
        }
    }

    // The live component of the type that "Type.member" names.
    static MonoBehaviour Live(string target, out Type type)
    {
        // The type name is everything before the last dot. It is looked up in UIManager's
        // assembly, then in UILabel's, and the first live MonoBehaviour of that type or a subclass
        // is used.
        string name = target.Substring(0, target.LastIndexOf('.'));
        Type found = typeof(UIManager).Assembly.GetType(name) ?? typeof(UILabel).Assembly.GetType(name);
        MonoBehaviour component = Engine.Components<MonoBehaviour>().Find(mb => found.IsInstanceOfType(mb));
        if (component == null) throw new Exception("no " + found.Name + " in the scene");
        type = found;
        return component;
    }

    static void Click(string target, string arg)
    {
        int dot = target.LastIndexOf('.');
        Type type;
        MonoBehaviour component = Live(target, out type);
        MethodInfo method = null;
        // Walks up from the type through its base types and stops at the first type that declares
        // a method with that name and 0 or 1 parameters (one when an argument was given); if that
        // type has several such methods, the last one found is used.
        for (Type t = type; method == null && t != null; t = t.BaseType)
            foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (m.Name == target.Substring(dot + 1) && m.GetParameters().Length == (arg == null ? 0 : 1)) method = m;
        // The text argument is converted to the parameter's type, so "3" becomes 3 for an int
        // parameter.
        object[] args = arg == null ? null : new object[] { Convert.ChangeType(arg, method.GetParameters()[0].ParameterType) };
        // DoNotWrapExceptions lets the method's own exception message reach Play's error line.
        object result = method.Invoke(component, BindingFlags.DoNotWrapExceptions, null, args, null);
        // A method that returns an IEnumerator is run as a coroutine on the same component.
        if (result is System.Collections.IEnumerator) component.StartCoroutine((System.Collections.IEnumerator)result);
    }

    // The player drags the UISlider held in that field of the live component to the value.
    static void Slide(string target, float value)
    {
        Type type;
        MonoBehaviour component = Live(target, out type);
        // The field may be public or not, and its value must be a UISlider.
        FieldInfo field = type.GetField(target.Substring(target.LastIndexOf('.') + 1), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        ((UISlider)field.GetValue(component)).value = value;
    }

    static void Show()
    {
        // Prints the level, then each enabled label with its full path, for example "UI
        // Root/Assets/Gold: 0".
        Console.WriteLine("level " + s_level);
        foreach (UILabel label in Engine.Components<UILabel>().FindAll(l => l.enabled)) Console.WriteLine(Scene.PathOf(label.transform) + ": " + label.text);
    }
}
