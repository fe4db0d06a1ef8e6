using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine, the singletons and the table cache are shared by all tests.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test keeps its progress in a folder of its own.
/// </summary>
public abstract class GameTest
{
    protected GameTest()
    {
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "wordgame-tests", Guid.NewGuid().ToString("N")));
    }

    protected static GameScene StartLevel(int content, int chapter, int level)
    {
        GameScene scene = GameScene.Load();
        scene.Game.StartNewLevel(content, chapter, level);
        EngineLoop.RunFrames(GameScene.FRAMES_PER_INPUT);
        return scene;
    }

    protected static void ShowChapters(GameScene scene)
    {
        scene.UI.Show(UIScreenController.UISCREENTYPE.SCREEN_CHAPTERS, true, false, false, Tween.TweenStyle.EaseOut, null, null);
    }

    protected static string Letters(GameScene scene)
    {
        return string.Concat(scene.Tiles.Select(tile => tile.Letter));
    }

    /// <summary>
    /// The text of the part with that name in each shown row of a list.
    /// </summary>
    protected static string[] RowTexts(Transform rows, string part)
    {
        return GameScene.Children(rows).Select(row => GameScene.Children(row).First(t => t.name == part).GetComponent<Text>().text).ToArray();
    }

    protected static void AssertNear(Vector3 expected, Vector3 actual)
    {
        Assert.True((expected - actual).magnitude < 0.01f, "expected " + expected + ", got " + actual);
    }
}
