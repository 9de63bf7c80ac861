// The start: does the host's part and no more. It builds the scene, runs the frame loop and turns
// the commands it reads, one a line, into the user's touches and the animator's and metaio's events.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Player
{
    /// <summary>Where the phone keeps its photos; the player makes it where it is missing.</summary>
    public const string CameraFolder = "/storage/emulated/0/DCIM/Camera/";

    public static int Main(string[] args)
    {
        string saveFolder = Setting("TRAIL_SAVE_FOLDER", Path.Combine(Directory.GetCurrentDirectory(), "save"));
        string signUpAddress = Setting("TRAIL_SIGNUP_URL", "http://127.0.0.1:5080/fairies/AddContact.php");
        Console.WriteLine("save folder: " + saveFolder);
        Console.WriteLine("sign-up address: " + signUpAddress);
        // Start must come before any command. The loop then reads standard input one line at a
        // time until it closes. Each line, including any frames it runs, finishes before the next
        // line is read.
        Start(saveFolder, signUpAddress);
        string line;
        while ((line = Console.ReadLine()) != null) Run(line);
        return 0;
    }

    /// <summary>
    /// An unset variable and an empty one both give the fallback, so TRAIL_SAVE_FOLDER set to
    /// nothing still saves under ./save.
    /// </summary>
    static string Setting(string name, string fallback) => Environment.GetEnvironmentVariable(name) is string s && s != "" ? s : fallback;

    /// <summary>Loads the scene and runs its first frame.</summary>
    public static void Start(string saveFolder, string signUpAddress)
    {
        Directory.CreateDirectory(saveFolder);
        Directory.CreateDirectory(CameraFolder);
        // Set before the scene is built, so any scene script that reads it while loading or on the
        // first frame gets the save folder.
        Application.persistentDataPath = saveFolder;
        Scene.Build(signUpAddress);
        Engine.Frame();
    }

    public static void Run(string line)
    {
        string[] word = line.Trim().Split(' ', 2);
        string rest = word.Length > 1 ? word[1] : "";
        switch (word[0])
        {
            case "": break;
            case "wait":
                // Seconds become a rounded count of frames. With a frame time of 0.02, "wait 1"
                // runs 50 frames. A value under half a frame, or a negative one, runs none.
                for (int i = (int)Math.Round(float.Parse(rest, CultureInfo.InvariantCulture) / Engine.FrameTime); i > 0; i--) Engine.Frame();
                break;
            // The rest splits into object, method and argument. Only the argument may contain
            // spaces.
            case "call": Call(rest.Split(' ', 3)); break;
            case "type":
                string[] typed = rest.Split(' ', 2);
                GameObject field = Find(typed[0]);
                // Typing nothing after the field's name clears the field.
                if (field) field.GetComponent<UnityEngine.UI.InputField>().text = typed.Length > 1 ? typed[1] : "";
                break;
            case "tap":
                // Matches by name prefix, among active objects only, in Engine.Objects order. An
                // empty rest therefore taps the first active object.
                GameObject touched = Engine.Objects.FirstOrDefault(g => g.activeInHierarchy && g.name.StartsWith(rest));
                if (touched) touched.SendMessage("OnMouseDown"); else Console.WriteLine("nothing to tap: " + rest);
                break;
            case "track":
                Initialize_Tracker[] trackers = Engine.Objects.Select(g => g.GetComponent<Initialize_Tracker>()).Where(t => t != null).ToArray();
                // Every other tracker is switched off before the match is switched on. This puts
                // the match's OnEnable, which hands its transform to metaio, after the others'
                // OnDisable. A number with no tracker, such as "track 0", hides them all.
                foreach (Initialize_Tracker t in trackers.Where(t => t.cosID.ToString() != rest)) t.gameObject.SetActive(false);
                foreach (Initialize_Tracker t in trackers.Where(t => t.cosID.ToString() == rest)) t.gameObject.SetActive(true);
                break;
            // The file is only read when a script next starts the microphone.
            case "mic": Microphone.file = rest; break;
            // Any word other than "portrait" turns the screen to LandscapeLeft.
            case "turn": Screen.orientation = rest == "portrait" ? ScreenOrientation.Portrait : ScreenOrientation.LandscapeLeft; break;
            case "show": Show(rest); break;
            default: Console.WriteLine("unknown command: " + line); break;
        }
    }

    static GameObject Find(string name)
    {
        // Names repeat in the scene (Succes, Record_Button, the children of each Animation), so
        // the first in Engine.Objects wins. A miss prints a message and returns null.
        GameObject found = Engine.Objects.FirstOrDefault(g => g.name == name);
        if (!found) Console.WriteLine("no object " + name);
        return found;
    }

    /// <summary>METHOD on the component of OBJ that has it, with ARG made into the parameter's type.</summary>
    static void Call(string[] part)
    {
        GameObject go = Find(part[0]);
        if (!go || part.Length < 2) return;
        string arg = part.Length > 2 ? part[2] : null;
        foreach (Component c in go.GetComponents<Component>())
            foreach (MethodInfo m in c.GetType().GetMethods().Where(m => m.Name == part[1]))
            {
                ParameterInfo[] ps = m.GetParameters();
                // With an argument, the method needs at least one parameter, and every parameter
                // after the first needs a default. Without one, every parameter needs a default.
                // Foo(int a, bool b = false) fits "call X Foo 3"; Foo(int a, int b) does not.
                if (ps.Length < (arg == null ? 0 : 1) || ps.Skip(arg == null ? 0 : 1).Any(p => !p.HasDefaultValue)) continue;
                object[] values = ps.Select(p => p.DefaultValue).ToArray();
                if (arg != null) values[0] = Value(ps[0].ParameterType, arg);
                try { m.Invoke(c, values); }
                catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
                // Only the first fitting method on the first component that has it runs.
                return;
            }
        Console.WriteLine("no method " + part[1] + " on " + part[0]);
    }

    /// <summary>
    /// A GameObject parameter takes an object's name. Other types parse with the invariant culture,
    /// so decimals use a dot.
    /// </summary>
    static object Value(Type type, string arg) =>
        type == typeof(GameObject) ? Find(arg) :
        type == typeof(string) ? arg :
        Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);

    static void Show(string name)
    {
        if (name == "")
        {
            // With no name, lists every object active in the hierarchy.
            Console.WriteLine("active: " + string.Join(" ", Engine.Objects.Where(g => g.activeInHierarchy).Select(g => g.name)));
            return;
        }
        GameObject go = Find(name);
        if (!go) return;
        // activeSelf and activeInHierarchy differ when the object is on but a parent is off.
        Console.WriteLine(name + ": active " + go.activeSelf + ", in hierarchy " + go.activeInHierarchy + ", position " + go.transform.position + ", euler angles " + go.transform.eulerAngles);
        Animator animator = go.GetComponent<Animator>();
        if (animator != null)
            Console.WriteLine(name + ": animator " + string.Join(" ", animator.integers.Select(p => p.Key + "=" + p.Value)) + ", triggers " + string.Join(" ", animator.triggers) + ", speed " + animator.speed);
    }
}
