/*
 * Tests the chapter and level lists and the door with its buttons: content header rows in the
 * chapter list, which chapter and level rows open, toggling and hiding the door's buttons, and the
 * door's coin, bonus-word, complete-all and reset actions. Loading GameScene again between steps
 * checks what was saved in the test's own progress folder.
 */
using System.Linq;
using Xunit;

public class ListAndDoorTests : GameTest
{
    [Fact]
    public void ContentHeadersStandInTheChapterListOnlyWhileTheSwitchIsOn()
    {
        GameScene scene = GameScene.Load();

        scene.Door.OnClickContent();
        ShowChapters(scene);
        Assert.Equal("关闭分类功能", scene.DoorText.text);
        // With the switch on, each content gets a header row ahead of its chapters: two headers
        // and three chapters make five rows, and only the headers carry a Content text.
        Assert.Equal(new[] { "Basics", "", "", "Extras", "" }, RowTexts(scene.ChapterRows, "Content"));

        scene.Door.OnClickContent();
        ShowChapters(scene);
        Assert.Equal("打开分类功能", scene.DoorText.text);
        Assert.Equal(new[] { "Morning", "Noon", "Evening" }, RowTexts(scene.ChapterRows, "Chapter"));
    }

    [Fact]
    public void OnlyTheCurrentOrACompletedChapterOpensItsLevels()
    {
        GameScene scene = GameScene.Load();

        // Rows count from one, and row 2 is a chapter the player is neither on nor has completed,
        // so clicking it leaves the chapter list shown.
        scene.ClickRow(scene.ChapterRows, 2);
        Assert.IsType<UIScreenChapters>(scene.ShownScreen);
        scene.ClickRow(scene.ChapterRows, 1);
        Assert.IsType<UIScreenLevels>(scene.ShownScreen);
        Assert.Equal(new[] { "Level 1", "Level 2", "Level 3" }, RowTexts(scene.LevelRows, "Level"));

        // Completing every level and moving the player to chapter 2 leaves chapter 1 completed but
        // not current, and its row must still open.
        scene.Door.CompleteAll();
        scene.Game.SelfDataInfo.nCurChapterIndex = 2;
        ShowChapters(scene);
        scene.ClickRow(scene.ChapterRows, 1);
        Assert.IsType<UIScreenLevels>(scene.ShownScreen);
    }

    [Fact]
    public void OnlyTheCurrentOrACompletedLevelStarts()
    {
        GameScene scene = GameScene.Load();
        scene.ClickRow(scene.ChapterRows, 1);

        // At the start, level 2 is neither current nor solved, so its row does nothing.
        scene.ClickRow(scene.LevelRows, 2);
        Assert.IsType<UIScreenLevels>(scene.ShownScreen);
        scene.ClickRow(scene.LevelRows, 1);
        Assert.IsType<UIScreenPlay>(scene.ShownScreen);
        Assert.Equal("TEA", Letters(scene));

        // Releasing tea and eat completes level 1, which then reads Solved and can still be
        // started again with its letters TEA.
        scene.DragAndRelease("tea");
        scene.DragAndRelease("eat");
        ShowChapters(scene);
        scene.ClickRow(scene.ChapterRows, 1);
        Assert.Equal(new[] { "Solved", "Not Solved", "Not Solved" }, RowTexts(scene.LevelRows, "Info"));
        scene.ClickRow(scene.LevelRows, 1);
        Assert.Equal("TEA", Letters(scene));
    }

    [Fact]
    public void DoorButtonsToggleAndTheDoorHides()
    {
        GameScene scene = GameScene.Load();

        Assert.False(scene.DoorButtons.activeSelf);
        scene.Door.OnClickDoor();
        Assert.True(scene.DoorButtons.activeSelf);
        scene.Door.OnClickDoor();
        Assert.False(scene.DoorButtons.activeSelf);
        scene.Door.OnClickHideDoor();
        Assert.False(scene.Door.gameObject.activeSelf);
    }

    [Fact]
    public void DoorAddsCoinsAndBonusWordsCompletesAllAndResets()
    {
        // The first load's coins are saved, so the second load reads 10300: the 300 a fresh save
        // starts with plus the 10000 the door added.
        GameScene.Load().Door.OnClickAddGoldCoin();
        GameScene scene = GameScene.Load();
        Assert.Equal("10300", scene.GoldText.text);

        scene.Door.OnClickAddExtraWord();
        Assert.Equal(1, scene.Game.SelfDataInfo.extraWordCount);
        Assert.Single(scene.Game.FoundExtraWords);

        scene.Door.CompleteAll();
        // Keys read as content_chapter%level, so the seven keys are three, two and two levels
        // across the three chapters.
        string[] everyLevel = { "1_1%1", "1_1%2", "1_1%3", "1_2%1", "1_2%2", "2_1%1", "2_1%2" };
        Assert.Equal(everyLevel, scene.Game.CompletedLevels.Where(level => level.Value).Select(level => level.Key).OrderBy(key => key));

        // Resetting clears the saved progress, so a new load starts again from 300 coins with no
        // completed levels and no bonus words.
        scene.Door.OnClickCleanConfig();
        scene = GameScene.Load();
        Assert.Equal("300", scene.GoldText.text);
        Assert.DoesNotContain(true, scene.Game.CompletedLevels.Values);
        Assert.Empty(scene.Game.FoundExtraWords);
        Assert.Equal(0, scene.Game.SelfDataInfo.extraWordCount);
    }
}
