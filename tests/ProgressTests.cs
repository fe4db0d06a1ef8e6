/*
 * Tests that GameManager saves and restores player progress, completes levels and moves on to the
 * next one, driving it through GameScene and the engine loop. Completed levels are keyed as
 * content_chapter%level, so "1_1%3" is content 1, chapter 1, level 3.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class ProgressTests : GameTest
{
    [Fact]
    public void NextStartReadsBackWhatTheFirstSaved()
    {
        GameManager game = GameScene.Load().Game;
        game.StartNewLevel(1, 1, 1);
        game.OnWordFound("tea");
        game.OnWordFound("eat");
        game.AddOneExtraWord("ate");
        // Adding "ate" a second time must not duplicate it: the reload below expects one stored
        // extra word and a count of 1.
        game.AddOneExtraWord("ate");
        game.SelfDataInfo.nGoldCounts = 450;
        game.Save();

        // Loading a fresh scene must rebuild the state only from what Save wrote.
        game = GameScene.Load().Game;

        Assert.Equal(450, game.SelfDataInfo.nGoldCounts);
        // Completing level 1 of content 1, chapter 1 leaves the player on level 2 of that chapter.
        Assert.Equal(new[] { 1, 1, 2 }, new[] { game.SelfDataInfo.nCurContent, game.SelfDataInfo.nCurChapterIndex, game.SelfDataInfo.nCurLevelIndex });
        Assert.True(game.CompletedLevels["1_1%1"]);
        Assert.False(game.CompletedLevels["1_1%2"]);
        Assert.Equal(new[] { "ate" }, game.FoundExtraWords);
        Assert.Equal(1, game.SelfDataInfo.extraWordCount);
    }

    [Fact]
    public void FindingEveryAnswerCompletesTheLevelAndStartsTheNext()
    {
        GameScene scene = StartLevel(1, 1, 3);
        GameManager game = scene.Game;

        game.OnWordFound("arm");
        // Finding the same answer twice counts once, so the level stays open until "ram" arrives.
        game.OnWordFound("arm");
        Assert.Equal(3, game.SelfDataInfo.nCurLevelIndex);
        game.OnWordFound("ram");
        // One input's worth of frames runs before completion, the saved file and the next level's
        // letters are checked.
        EngineLoop.RunFrames(GameScene.FRAMES_PER_INPUT);

        Assert.True(game.CompletedLevels["1_1%3"]);
        Assert.Contains("1_1%3", File.ReadAllText(Path.Combine(Application.persistentDataPath, "PlayerInfo.json")));
        // After level 3 of chapter 1, play continues at content 1, chapter 2, level 1, whose
        // letters are LAP.
        Assert.Equal(new[] { 1, 2, 1 }, new[] { game.SelfDataInfo.nCurContent, game.SelfDataInfo.nCurChapterIndex, game.SelfDataInfo.nCurLevelIndex });
        Assert.Equal("LAP", Letters(scene));

        game.StartNewLevel(1, 2, 2);
        game.OnWordFound("tar");
        game.OnWordFound("rat");
        // Finishing content 1, chapter 2, level 2 moves play on to the next content, 2_1%1.
        Assert.Equal(new[] { 2, 1, 1 }, new[] { game.SelfDataInfo.nCurContent, game.SelfDataInfo.nCurChapterIndex, game.SelfDataInfo.nCurLevelIndex });

        game.StartNewLevel(2, 1, 2);
        game.OnWordFound("seal");
        game.OnWordFound("sale");
        EngineLoop.RunFrames(GameScene.FRAMES_PER_INPUT);
        Assert.True(game.CompletedLevels["2_1%2"]);
        Assert.Equal(3, game.SelfDataInfo.nCurContent);
        // The letters still show SEAL after the move to content 3.
        Assert.Equal("SEAL", Letters(scene));
    }

    [Fact]
    public void ChapterIsCompletedWhenEveryLevelFromTheFirstGivenIs()
    {
        GameManager game = GameScene.Load().Game;
        ChapterInfo morning = new ChapterInfo { contentIndex = 1, chapterIndex = 1 };
        game.CompletedLevels["1_1%1"] = true;
        game.CompletedLevels["1_1%3"] = true;

        // IsChapterCompleted checks only the levels from the given number on: from 1, the missing
        // level 2 fails it; from 3, only level 3 counts.
        Assert.False(game.IsChapterCompleted(morning, 1));
        Assert.True(game.IsChapterCompleted(morning, 3));
        game.CompletedLevels["1_1%2"] = true;
        Assert.True(game.IsChapterCompleted(morning, 1));
    }
}
