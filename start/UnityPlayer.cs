// The start program: it plays the Unity player's part for the game's scripts. It instantiates the
// Main prefab, runs frames, and takes one command a line from standard input, running one frame
// after each.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class UnityPlayer
{
    /// <summary>
    /// The lines printed by the previous wait step; only lines not found here are printed next
    /// time. Restart clears it.
    /// </summary>
    static HashSet<string> waitShown = new HashSet<string>();

    public static void Main()
    {
        // Startup runs through Run, so an exception there is printed and the command loop still
        // starts; one frame runs before the first command is read.
        Run(StartGame);
        Engine.Frame();
        string line;
        // The loop ends at the end of input or when the game quits; "quit" is printed only in the
        // second case.
        while (!Application.isQuitting && (line = Console.ReadLine()) != null)
        {
            // Repeated spaces give no empty words, and a blank line runs no command and no frame.
            string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            // An exception from a command is printed, and the frame after it still runs.
            Run(() => Command(words));
            Engine.Frame();
        }
        if (Application.isQuitting)
        {
            Console.WriteLine("quit");
        }
    }

    static void StartGame()
    {
        // A fresh UIManager drops the panels cached before a restart, whose objects were
        // destroyed.
        UIManager.mInstance = new UIManager();
        UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Main"));
    }

    /// <summary>
    /// Quits and starts the game again; PlayerPrefs stay, as on a device.
    /// </summary>
    static void Restart()
    {
        // Every root is destroyed and a frame runs before starting again, so the old objects are
        // gone when Main is created anew.
        foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
        {
            UnityEngine.Object.Destroy(root);
        }
        Engine.Frame();
        // With the baseline cleared, the next wait prints every line as new.
        waitShown.Clear();
        StartGame();
    }

    static void Run(Action action)
    {
        try
        {
            action();
        }
        catch (Exception e)
        {
            Console.WriteLine("Exception: " + e);
        }
    }

    static void Command(string[] words)
    {
        switch (words[0])
        {
            case "tap":
                // Sends a click to the object's IPointerClickHandler, such as an
                // EventTriggerListener. A missing path word throws, and Run prints it.
                ExecuteEvents.Execute(Find(words[1]), new PointerEventData(null), ExecuteEvents.pointerClickHandler);
                break;
            case "drag":
                PointerEventData drag = new PointerEventData(null);
                // drag PATH DX DY: the delta reaches the object's IDragHandler, such as
                // SlideEventTrigger, as a single drag event.
                drag.delta = new Vector2(float.Parse(words[2]), float.Parse(words[3]));
                ExecuteEvents.Execute(Find(words[1]), drag, ExecuteEvents.dragHandler);
                break;
            case "key":
                // The name must match a KeyCode member exactly, since Enum.Parse is case-sensitive
                // here.
                Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
                break;
            case "wait":
                Wait(float.Parse(words[1]));
                break;
            case "open":
                EnumUIType uiType = (EnumUIType)Enum.Parse(typeof(EnumUIType), words[1]);
                // If opening the panel pushed an entry itself, as UpgradePanel's OnEnable does,
                // nothing more is added. Otherwise the type is pushed here, so back buttons that
                // pop the stack find it.
                int pushed = DataManager.Instance.uiPanels.Count;
                UIManager.mInstance.OpenUI(uiType);
                if (DataManager.Instance.uiPanels.Count == pushed)
                {
                    DataManager.Instance.uiPanels.Add(uiType);
                }
                break;
            case "activate":
                // Find reaches inactive children below an active root, so this can show a hidden
                // object.
                Find(words[1]).SetActive(true);
                break;
            case "slide":
                // Setting value directly applies the Slider's own clamping and fires its change
                // event.
                Find(words[1]).GetComponent<Slider>().value = float.Parse(words[2]);
                break;
            case "restart":
                Restart();
                break;
            case "show":
                // show prints the whole indented tree without paths; waitShown is not changed.
                foreach (string line in Screen())
                {
                    Console.WriteLine(line);
                }
                break;
            case "data":
                ShowData();
                break;
            default:
                // Any other first word prints the command list.
                Console.WriteLine("commands: tap PATH, drag PATH DX DY, key NAME, wait SECONDS, open PANEL, activate PATH, slide PATH VALUE, restart, show, data");
                break;
        }
    }

    /// <summary>
    /// Root/child/...: the root is found among the active objects, the rest among all children.
    /// </summary>
    static GameObject Find(string path)
    {
        int slash = path.IndexOf('/');
        // In "Root/child/grand", GameObject.Find takes the part before the first slash and finds
        // only active objects. Transform.Find takes the rest and also finds inactive children.
        GameObject root = GameObject.Find(slash < 0 ? path : path.Substring(0, slash));
        // With no slash, the object named by the whole path is returned.
        Transform found = root == null ? null : slash < 0 ? root.transform : root.transform.Find(path.Substring(slash + 1));
        if (found == null)
        {
            throw new ArgumentException("no object at " + path);
        }
        return found.gameObject;
    }

    /// <summary>
    /// Runs the frames half a second at a time, printing after each half second the screen lines that
    /// changed, each with its path.
    /// </summary>
    static void Wait(float seconds)
    {
        // Runs in steps of 0.5 s, with a shorter last step. E.g. wait 1.2 gives steps of 0.5, 0.5
        // and 0.2, stamped [0.5s], [1s] and [1.2s]. The loop stops early if the game quits.
        for (float waited = 0; waited < seconds && !Application.isQuitting; waited += 0.5f)
        {
            Engine.Wait(Math.Min(0.5f, seconds - waited));
            List<string> now = Screen(true);
            string time = string.Format("[{0:0.#}s] ", waited + Math.Min(0.5f, seconds - waited));
            foreach (string line in now)
            {
                // A line whose text changed is not in the baseline, so it prints as new; its old
                // form is not reported.
                if (!waitShown.Contains(line))
                {
                    Console.WriteLine(time + line);
                }
            }
            foreach (string line in waitShown)
            {
                // Only lines without a slash, which are root objects, are reported closed;
                // children that disappear are not reported.
                if (line.IndexOf('/') < 0 && !now.Contains(line))
                {
                    Console.WriteLine(time + line + " closed");
                }
            }
            // The current screen becomes the baseline for the next step.
            waitShown = new HashSet<string>(now);
        }
    }

    /// <summary>
    /// Every active object as an indented tree, or, with paths, each object that shows something
    /// as its path.
    /// </summary>
    static List<string> Screen(bool withPaths = false)
    {
        List<string> lines = new List<string>();
        foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
        {
            Show(root.transform, 0, "", withPaths, lines);
        }
        return lines;
    }

    static void Show(Transform tf, int depth, string path, bool withPaths, List<string> lines)
    {
        // An inactive object is skipped with its whole subtree, so only objects visible in the
        // hierarchy are listed.
        if (!tf.gameObject.activeSelf)
        {
            return;
        }
        path += tf.name;
        string shown = "";
        Text text = tf.GetComponent<Text>();
        if (text != null)
        {
            shown += " \"" + text.text + "\"";
        }
        Slider slider = tf.GetComponent<Slider>();
        if (slider != null)
        {
            shown += " value=" + slider.value;
        }
        Image image = tf.GetComponent<Image>();
        // Fill is shown only below 1, e.g. an image half filled reads "fill=0.5".
        if (image != null && image.fillAmount < 1)
        {
            shown += " fill=" + image.fillAmount;
        }
        // Tree mode lists every active object with its sprite and true Animator bools. Path mode
        // lists the roots and only those objects with text, a slider or a partial fill.
        if (!withPaths)
        {
            if (image != null && image.sprite != null)
            {
                shown += " sprite=" + image.sprite.name;
            }
            Animator animator = tf.GetComponent<Animator>();
            if (animator != null)
            {
                foreach (KeyValuePair<string, bool> flag in animator.bools)
                {
                    if (flag.Value)
                    {
                        shown += " " + flag.Key;
                    }
                }
            }
            // Two spaces of indent per level below the root.
            lines.Add(new string(' ', depth * 2) + tf.name + shown);
        }
        else if (depth == 0 || shown.Length > 0)
        {
            lines.Add(path + shown);
        }
        for (int i = 0; i < tf.childCount; i++)
        {
            // The path grows one name at a time, e.g. "Main/" then "Main/Canvas/".
            Show(tf.GetChild(i), depth + 1, path + "/", withPaths, lines);
        }
    }

    static void ShowData()
    {
        DataManager data = DataManager.Instance;
        foreach (FieldInfo field in typeof(DataManager).GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            Type type = field.FieldType;
            // Only primitive, string and enum public fields are listed. Arrays, lists and class
            // fields are left out, except the two printed below.
            if (type.IsPrimitive || type == typeof(string) || type.IsEnum)
            {
                Console.WriteLine(field.Name + " = " + field.GetValue(data));
            }
        }
        Console.WriteLine("_savePlayers = " + JsonUtility.ToJson(data._savePlayers));
        // The stack is printed from bottom to top, so the last name is the open panel on top.
        Console.WriteLine("uiPanels = " + string.Join(", ", data.uiPanels));
    }
}
