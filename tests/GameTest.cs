using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// PlayerPrefs and AudioListener.pause are shared by every test.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives scene 0 as a player would, from empty prefs, with what the game prints kept in Output.
public abstract class GameTest : IDisposable
{
    readonly TextWriter console = Console.Out;
    protected readonly StringWriter Output = new StringWriter();
    protected Scene Scene;

    protected GameTest()
    {
        PlayerPrefs.DeleteAll();
        AudioListener.pause = false;
        Console.SetOut(Output);
    }

    public void Dispose() => Console.SetOut(console);

    protected void Start(params string[] commands)
    {
        Scene = new Scene();
        Do(commands);
    }

    protected void Do(params string[] commands)
    {
        foreach (var command in commands) Scene.Command(command);
    }

    // A run of 100 frames scores 5 on levels 1 and 2, then the player hits a wall.
    protected void GameOver() => Start("frames 1", "tap Play", "frames 100", "hit", "frames 25");

    protected T Get<T>(string name) => Scene.Find(name).GetComponent<T>();

    protected float Alpha(string name) => Get<Image>(name)?.color.a ?? Get<Text>(name).color.a;
}
