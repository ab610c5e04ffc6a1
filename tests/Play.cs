using System;
using System.IO;
using System.Linq;
using System.Reflection;
using PelsaNia;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the example does, from a clean install, with a fixed tower, and plays it
/// with the example's typed commands.
/// </summary>
static class Play
{
    public static StringWriter Log { get; private set; }

    public static GuiManager Gui
    {
        get { return Scene0.Gui; }
    }

    public static AgentController Agent
    {
        get { return Gui.GameMan.Agent; }
    }

    public static void Launch(Action savedBefore = null)
    {
        Console.SetOut(Log = new StringWriter());
        AudioSource.Heard.Clear();
        PlayerPrefs.DeleteAll();
        if (savedBefore != null)
        {
            savedBefore();
        }
        Time.timeScale = 1f;
        UnityEngine.Random.InitState(7);
        foreach (SingletonObject kept in UnityEngine.Object.FindObjectsOfType<SingletonObject>())
        {
            kept.DestroyPermanent();
        }
        PlayerLoop.RunFrame();
        Player.Launch();
    }

    /// <summary>
    /// Forgets the ads state and the Play Games sign-in, as a new run of the program starts.
    /// </summary>
    public static void NewProcess()
    {
        foreach (var field in typeof(MelteDex.AdManager).GetFields(BindingFlags.NonPublic | BindingFlags.Static))
        {
            field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
        }
        GooglePlayGames.PlayGamesPlatform.Instance.SignOut();
    }

    public static void Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            Assert.Equal(string.Empty, Player.Do(command));
        }
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            PlayerLoop.RunFrame();
        }
    }

    /// <summary>
    /// Runs to the gap of the floor below, as a player would with the arrow keys, and falls
    /// through it to the next floor.
    /// </summary>
    public static void FallOneFloor()
    {
        float floorY;
        float gapFrom;
        float gapTo;
        Assert.True(Player.FloorBelow(Agent.transform.position.y, out floorY, out gapFrom, out gapTo));
        for (int frame = 0; frame < 400 && Agent.transform.position.y > floorY - 0.1f; frame++)
        {
            float toGap = (gapFrom + gapTo) / 2f - Agent.transform.position.x;
            Input.SetAxis("Horizontal", Math.Abs(toGap) < 0.05f ? 0f : Math.Sign(toGap));
            PlayerLoop.RunFrame();
        }
        Input.SetAxis("Horizontal", 0f);
        Assert.True(Agent.transform.position.y < floorY);
        PlayerLoop.Run(0.5f);
    }

    /// <summary>
    /// Puts a copy of one of the tower's obstacles (0 box, 1 explosive box, 2 crystal) at the
    /// place, as the tower generator does.
    /// </summary>
    public static GameObject Obstacle(int index, Vector3 position)
    {
        TowerGen tower = UnityEngine.Object.FindObjectsOfType<TowerGen>().Single();
        return UnityEngine.Object.Instantiate(tower.Obstacles[index], position, Quaternion.identity);
    }

    public static string Heard()
    {
        string heard = string.Join(", ", AudioSource.Heard);
        AudioSource.Heard.Clear();
        return heard;
    }
}
