/*
 * Tests that TableManager loads the content table, that a copy under the persistent data path
 * replaces the shipped one, and that DictionaryLib answers word and level queries. Most tests load
 * a GameScene; the table test restores the shipped table itself when it ends.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DictionaryLibNP;
using Games.Table;
using UnityEngine;
using Xunit;

public class TableAndDictionaryTests : GameTest
{
    [Fact]
    public void StartShowsTheChapterListAndTheCoins()
    {
        GameScene scene = GameScene.Load();

        Assert.IsType<UIScreenChapters>(scene.ShownScreen);
        Assert.Equal(new[] { "Morning", "Noon", "Evening" }, RowTexts(scene.ChapterRows, "Chapter"));
        // The coin count starts at 300.
        Assert.Equal("300", scene.GoldText.text);
    }

    [Fact]
    public void ShippedTableLoadsInFileOrderWithoutEmptyZeroAndMinusOneWords()
    {
        Dictionary<int, ContentInfo> contents = GameScene.Load().Game.DictionaryLibInfo.contentInfos;

        // Keys and names come out in the order they appear in the shipped file.
        Assert.Equal(new[] { 1, 2 }, contents.Keys);
        Assert.Equal(new[] { "Basics", "Extras" }, contents.Values.Select(content => content.content));
        Assert.Equal(new[] { "Morning", "Noon" }, contents[1].chapters.Select(chapter => chapter.chapterName));
        Assert.Equal(new[] { "tea", "post", "arm" }, contents[1].chapters[0].levels.Select(level => level.letters));
        Assert.Equal("Level 2", contents[1].chapters[1].levels[1].levelName);
        Assert.Equal(new[] { "ear", "are" }, contents[2].chapters[0].levels[0].words);
        Assert.Equal(new[] { "seal", "sale" }, contents[2].chapters[0].levels[1].words);
    }

    [Fact]
    public void TableCopyWinsAndItsPartsAndContinuationRowsAreRead()
    {
        // A table copy in this folder is read instead of the shipped table.
        string folder = Path.Combine(Application.persistentDataPath, "ResData", "Table");
        Directory.CreateDirectory(folder);
        // The type row declares int, string, int and then 15 strings, so every row has 18 columns.
        string types = "int\tstring\tint" + string.Concat(Enumerable.Repeat("\tstring", 15));
        // Three header lines (names, types, comments) come before the data. A row whose first cell
        // is "--" continues the row above: its non-empty cells overwrite, and its empty ones keep
        // the earlier value. So chapter "Other" and word 0 "go" replace "Only" and "dog", while
        // word 1 stays "god".
        File.WriteAllLines(Path.Combine(folder, "ContentInfo.txt"), new[]
        {
            "names", types, "comments",
            Row("9", "", "3", "Copy", "Only", "dog", "desc", "Level 1", "dog", "god"),
            Row("--", "", "", "", "Other", "", "", "", "go", ""),
        });
        // A part file with a -1 suffix adds rows (here id 10) to the same table, with no header
        // lines.
        File.WriteAllLines(Path.Combine(folder, "ContentInfo-1.txt"), new[] { Row("10", "", "3", "Copy", "Only", "odd", "", "Level 2", "odd", "") });
        try
        {
            TableManager.InitTable_ContentInfo();

            Assert.Equal(new[] { 9, 10 }, TableManager.GetContentInfo().Keys);
            Tab_ContentInfo continued = TableManager.GetContentInfoByID(9, 1);
            Assert.Equal(new object[] { 9, 3, "Copy", "Other", "dog", "go", "god" },
                new object[] { continued.Id, continued.ContentKey, continued.ContentName, continued.ChapterName, continued.Letters, continued.GetWordbyIndex(0), continued.GetWordbyIndex(1) });
            // Id 9 has a single merged entry, so a second one is null.
            Assert.Null(TableManager.GetContentInfoByID(9, 2));
            // Shipped id 1 is gone because the copy replaces the shipped table rather than merging
            // with it.
            Assert.Null(TableManager.GetContentInfoByID(1));
        }
        finally
        {
            // Deleting the copy and reloading puts the shipped table back for the other tests.
            Directory.Delete(folder, true);
            TableManager.InitTable_ContentInfo();
        }
    }

    [Fact]
    public void ConvertersTakeALeadingStar()
    {
        // A leading star is skipped before parsing, and a minus sign still parses.
        Assert.Equal(12, TableManager.ConvertToInt32("*12"));
        Assert.Equal(-3, TableManager.ConvertToInt32("-3"));
        Assert.Equal(5000000000L, TableManager.ConvertToInt64("*5000000000"));
        Assert.Equal(1.5f, TableManager.ConvertToSingle("*1.5"));
    }

    [Fact]
    public void IsValidWordTakesOnlyAWholeLowerCaseWordOfTheList()
    {
        DictionaryLib dictionary = new DictionaryLib();

        Assert.True(dictionary.IsValidWord("seal"));
        Assert.False(dictionary.IsValidWord("sea"));
        // Only whole listed words match: a prefix, an inserted letter or upper case is rejected.
        Assert.False(dictionary.IsValidWord("sexal"));
        Assert.False(dictionary.IsValidWord("SEAL"));
    }

    [Fact]
    public void GetWordsByLettersUsesEachLetterAsOftenAsGiven()
    {
        DictionaryLib dictionary = new DictionaryLib();

        Assert.Equal(new[] { "ate", "eat", "tea" }, dictionary.GetWordsByLetters("tea".ToList()).OrderBy(word => word));
        // Each given letter may be used only as often as it appears. An extra "t" leaves no listed
        // word, so the result is empty.
        Assert.Equal(7, dictionary.GetWordsByLetters("tops".ToList()).Length);
        Assert.Empty(dictionary.GetWordsByLetters("teat".ToList()));
    }

    [Fact]
    public void LevelQueriesAnswerNothingOutOfRange()
    {
        DictionaryLib dictionary = GameScene.Load().Game.DictionaryLibInfo;

        Assert.Equal("tea", dictionary.GetWordByLevel(1));
        // Levels out of range give an empty string, or null for their answers.
        Assert.Equal(string.Empty, dictionary.GetWordByLevel(0));
        Assert.Equal(string.Empty, dictionary.GetWordByLevel(4));
        Assert.Null(dictionary.GetAnswersByLevel(4));
        Assert.True(dictionary.IsValidAnswer(1, "eat"));
        // "ate" is a real word, yet it is not one of level 1's answers, while IsValidAnswerLength
        // only compares the length.
        Assert.False(dictionary.IsValidAnswer(1, "ate"));
        Assert.False(dictionary.IsValidAnswer(0, "tea"));
        Assert.True(dictionary.IsValidAnswerLength(1, "ate"));
        Assert.False(dictionary.IsValidAnswerLength(1, "at"));
        Assert.False(dictionary.IsValidAnswerLength(4, "tea"));
    }

    private static string Row(params string[] cells)
    {
        // Pads with empty cells to the 18 columns the type row declares.
        return string.Join("\t", cells.Concat(Enumerable.Repeat("", 18 - cells.Length)));
    }
}
