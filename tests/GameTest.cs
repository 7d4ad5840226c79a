using System;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game as the player does: a fresh Main from its prefab, then the loading
/// (3 s), which leaves PanelMain open. What the game prints is kept in Output; an error that the
/// engine caught fails the test.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly StringWriter Output = new StringWriter();
    private readonly TextWriter console = Console.Out;

    protected GameTest() : this(true)
    {
    }

    protected GameTest(bool load)
    {
        Console.SetOut(Output);
        Engine.Reset();
        TaskManager.instence = new TaskManager();
        PromotionManager.instance = new PromotionManager();
        StartGame(load);
    }

    private static void StartGame(bool load)
    {
        UIManager.mInstance = new UIManager();
        UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Main"));
        if (load)
        {
            Engine.Wait(3);
        }
    }

    /// <summary>
    /// Quits and starts the game again; PlayerPrefs stay, as on a device.
    /// </summary>
    protected static void Restart()
    {
        foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
        {
            UnityEngine.Object.Destroy(root);
        }
        Engine.Frame();
        StartGame(true);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Assert.DoesNotContain("Error:", Output.ToString());
    }

    protected static DataManager Data
    {
        get { return DataManager.Instance; }
    }

    /// <summary>
    /// As the start program's open: the panel through UIManager, pushed on the back stack unless
    /// it pushed itself.
    /// </summary>
    protected static GameObject Open(EnumUIType type)
    {
        int pushed = Data.uiPanels.Count;
        UIManager.mInstance.OpenUI(type);
        if (Data.uiPanels.Count == pushed)
        {
            Data.uiPanels.Add(type);
        }
        Engine.Frame();
        return Panel(type);
    }

    protected static GameObject Panel(EnumUIType type)
    {
        return UIManager.mInstance.GetUIObject(type);
    }

    protected static bool IsOpen(EnumUIType type)
    {
        return Panel(type) != null && Panel(type).activeSelf;
    }

    protected static GameObject Find(GameObject root, string path)
    {
        return root.transform.Find(path).gameObject;
    }

    protected static void Tap(GameObject root, string path)
    {
        ExecuteEvents.Execute(Find(root, path), new PointerEventData(null), ExecuteEvents.pointerClickHandler);
        Engine.Frame();
    }

    protected static string TextOf(GameObject root, string path)
    {
        return Find(root, path).GetComponent<Text>().text;
    }

    protected static void PayAnswer(bool paid)
    {
        GMGSDK.payAnswer = itemId => paid;
    }
}
