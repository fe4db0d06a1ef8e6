/*
 * Loads the scene, prints what it shows, then plays each argument in turn. Each argument is one
 * of: a list click, a return to the chapter list, a shuffle, a DoorController handler called by
 * reflection, or a word drag. After each input it runs more frames and prints again. DragWord
 * reads the game's state before and after the release and uses the difference to name the outcome.
 * Print shows the board's tiles while the play screen is up, and otherwise the rows of the shown
 * list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Starts the game and plays the input given as arguments, printing what the screen shows after
/// each: chapter:N and level:N click a list row, chapters goes back to the chapter list, a button
/// handler's name presses that button, any other word is dragged across the tiles.
/// </summary>
public static class Program
{
    /// <summary>
    /// Each name must be a public, parameterless method of DoorController, since it is looked up
    /// with GetMethod and invoked with no arguments.
    /// </summary>
    private static readonly string[] s_DoorButtons =
    {
        "OnClickDoor", "OnClickHideDoor", "OnClickAddGoldCoin", "OnClickAddExtraWord", "OnClickCleanConfig", "OnClickContent", "CompleteAll"
    };

    public static void Main(string[] args)
    {
        // GameManager reads and writes its JSON files under this path, so a run continues from the
        // progress of earlier runs.
        Console.WriteLine("progress kept in " + Application.persistentDataPath);
        GameScene scene = GameScene.Load();
        Print(scene);
        foreach (string input in args)
        {
            Console.WriteLine();
            Console.WriteLine("> " + input);
            if (input.StartsWith("chapter:"))
            {
                // Substring(8) skips "chapter:", so "chapter:2" clicks row 2; text that is not a
                // number makes int.Parse throw FormatException.
                scene.ClickRow(scene.ChapterRows, int.Parse(input.Substring(8)));
            }
            else if (input.StartsWith("level:"))
            {
                scene.ClickRow(scene.LevelRows, int.Parse(input.Substring(6)));
            }
            else if (input == "chapters")
            {
                // With hideCurrent set, only the chapter list stays active; animate with fromLeft
                // unset slides it in from the right.
                scene.UI.Show(UIScreenController.UISCREENTYPE.SCREEN_CHAPTERS, true, true, true, Tween.TweenStyle.EaseOut, null, null);
            }
            else if (input == "ShuffleOnce")
            {
                scene.Board.ShuffleOnce();
            }
            else if (s_DoorButtons.Contains(input))
            {
                typeof(DoorController).GetMethod(input).Invoke(scene.Door, null);
            }
            else if (scene.ShownScreen is UIScreenPlay)
            {
                DragWord(scene, input);
            }
            else
            {
                Console.WriteLine("  no board is shown to drag on");
            }
            // These frames run after every input, on top of the frames that ClickRow and Release
            // already run.
            EngineLoop.RunFrames(GameScene.FRAMES_PER_INPUT);
            Print(scene);
        }
    }

    private static void DragWord(GameScene scene, string word)
    {
        // The private answer list is read by reflection and the list object itself is kept, so a
        // later Count sees the words the release adds.
        List<string> foundWords = (List<string>)typeof(GameManager).GetField("m_FoundWords", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(scene.Game);
        int found = foundWords.Count;
        int extra = scene.Game.FoundExtraWords.Count;
        string level = LevelKey(scene.Game.SelfDataInfo);

        scene.Drag(word);
        Console.WriteLine("  picked: " + scene.PickedText.text);
        foreach (BezierCurve curve in scene.Curves.Where(curve => curve.bezierLine.activeSelf))
        {
            LineRenderer line = curve.bezierLine.GetComponent<LineRenderer>();
            Console.WriteLine("  curve " + curve.BezierIndex + ": " + line.GetPosition(0) + " -> " + line.GetPosition(line.positionCount - 1));
        }
        Console.WriteLine("  line segments: " + GameScene.Children(scene.LineContainer).Count(t => t.name.StartsWith("LineSegment")));
        scene.Release();

        // The level change is checked first because StartNewLevel clears m_FoundWords, so after a
        // completion the answer count falls back instead of rising.
        if (LevelKey(scene.Game.SelfDataInfo) != level)
        {
            Console.WriteLine("  outcome: answer, level completed");
        }
        else if (foundWords.Count > found)
        {
            Console.WriteLine("  outcome: answer");
        }
        else if (scene.Game.FoundExtraWords.Count > extra)
        {
            Console.WriteLine("  outcome: bonus word");
        }
        else
        {
            Console.WriteLine("  outcome: nothing");
        }
    }

    private static void Print(GameScene scene)
    {
        UIScreen screen = scene.ShownScreen;
        Console.WriteLine("screen: " + (screen ? screen.name : "none") + "   coins: " + scene.GoldText.text
            + "   bonus words: " + scene.Game.SelfDataInfo.extraWordCount);
        Console.WriteLine("door: " + (scene.Door.gameObject.activeSelf ? "shown" : "hidden")
            + ", buttons " + (scene.DoorButtons.activeSelf ? "shown" : "hidden") + ", switch: " + scene.DoorText.text);
        if (screen is UIScreenPlay)
        {
            Console.WriteLine("level " + LevelKey(scene.Game.SelfDataInfo) + "   tiles: " + string.Join(" ", scene.Tiles.Select(tile => tile.Letter + "@" + tile.transform.position)));
            return;
        }
        // With no screen shown, screen is not a UIScreenLevels, so the chapter rows are listed.
        List<Transform> rows = GameScene.Children(screen is UIScreenLevels ? scene.LevelRows : scene.ChapterRows);
        for (int i = 0; i < rows.Count; i++)
        {
            Console.WriteLine("  " + (i + 1) + ". " + RowText(rows[i]));
        }
    }

    private static string LevelKey(PlayerInfo player)
    {
        // Uses the same format as GameManager's level keys; content 0, chapter 2, level 5 gives
        // "0_2%5".
        return player.nCurContent + "_" + player.nCurChapterIndex + "%" + player.nCurLevelIndex;
    }

    private static string RowText(Transform row)
    {
        List<string> texts = new List<string>();
        bool completed = false;
        foreach (Transform part in GameScene.Children(row))
        {
            Text text = part.GetComponent<Text>();
            Image image = part.GetComponent<Image>();
            if (text && !string.IsNullOrEmpty(text.text))
            {
                texts.Add(text.text);
            }
            // A row counts as completed only when its part named Completed has an enabled image
            // with alpha above zero.
            completed |= part.name == "Completed" && image.enabled && image.color.a > 0f;
        }
        return string.Join(" | ", texts) + (completed ? "  [completed]" : "");
    }
}
