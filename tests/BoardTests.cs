/*
 * Tests the letter board through GameScene helpers: each test starts a level with StartLevel,
 * drags across tiles by their letters, and checks the board afterwards. Released words are sorted
 * three ways: answers complete the level, bonus words are recorded and pulse the bonus button, and
 * other words are dropped. The tests also cover a shuffle, which rotates the letters, and the
 * curves and line pieces that a drag draws between the picked tiles and clears on release.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class BoardTests : GameTest
{
    [Fact]
    public void DragSendsOnAnswersAndBonusWordsAndDropsTheRest()
    {
        GameScene scene = StartLevel(1, 1, 1);

        scene.DragAndRelease("tea");
        Assert.All(scene.Tiles, tile => Assert.False(tile.Selected));
        // Neither tae nor the earlier tea shows up among the bonus words, while ate is recorded as
        // one.
        scene.DragAndRelease("tae");
        scene.DragAndRelease("ate");
        Assert.All(scene.Tiles, tile => Assert.False(tile.Selected));
        Assert.Equal(new[] { "ate" }, scene.Game.FoundExtraWords);
        // A Tween component on the button is taken as the sign that the bonus pulse ran.
        Assert.NotNull(scene.ExtraWordButton.GetComponent<Tween>());
        // Releasing tea alone has not finished level 1_1%1, so it stays open until eat is released
        // below.
        Assert.False(scene.Game.CompletedLevels["1_1%1"]);

        scene.DragAndRelease("eat");
        Assert.True(scene.Game.CompletedLevels["1_1%1"]);
        Assert.Equal(new[] { "ate" }, scene.Game.FoundExtraWords);
        // Completing the level moves the board on to level 1_1%2, whose letters read POST.
        Assert.Equal("POST", Letters(scene));
    }

    [Fact]
    public void ShuffleOnceRotatesTheLettersOnePlace()
    {
        GameScene scene = StartLevel(1, 1, 2);

        scene.Board.ShuffleOnce();

        // Level 1_1%2 starts as POST, and one rotation brings the last letter to the front, giving
        // TPOS; the first tile's sprite follows its new letter.
        Assert.Equal("TPOS", Letters(scene));
        Assert.Equal("T", scene.Tiles[0].BackgroundImage.sprite.name);
    }

    [Fact]
    public void EveryDragDrawsItsCurveFromTileToTile()
    {
        GameScene scene = StartLevel(1, 1, 1);
        List<Vector3> tiles = scene.Tiles.Select(tile => tile.transform.position).ToList();

        // The same drag runs twice so that the curves of one drag must be reset and drawn again by
        // the next.
        for (int drag = 0; drag < 2; drag++)
        {
            scene.Drag("tea");
            AssertCurve(scene.Curves[0], tiles[0], tiles[1]);
            AssertCurve(scene.Curves[1], tiles[1], tiles[2]);
            // Two curves join three tiles, so the third curve stays hidden.
            Assert.False(scene.Curves[2].bezierLine.activeSelf);
            scene.Release();
            Assert.All(scene.Curves, curve => Assert.False(curve.bezierLine.activeSelf));
        }
    }

    [Fact]
    public void LineSegmentsJoinThePickedTiles()
    {
        GameScene scene = StartLevel(1, 1, 1);
        List<Vector3> tiles = scene.Tiles.Select(tile => tile.transform.position).ToList();

        scene.Drag("tea");

        List<Transform> pieces = GameScene.Children(scene.LineContainer);
        Assert.Equal(3, pieces.Count);
        // The segment lying right of the first tile must sit midway between the first two tiles,
        // and the end piece must sit on the last picked tile.
        AssertNear((tiles[0] + tiles[1]) * 0.5f, pieces.Single(piece => piece.name == "LineSegment(Clone)" && piece.position.x > tiles[0].x).position);
        AssertNear(tiles[2], pieces.Single(piece => piece.name == "LineEnd(Clone)").position);
        scene.Release();
        Assert.Empty(GameScene.Children(scene.LineContainer));
    }

    private static void AssertCurve(BezierCurve curve, Vector3 from, Vector3 to)
    {
        LineRenderer line = curve.bezierLine.GetComponent<LineRenderer>();
        Assert.True(curve.bezierLine.activeSelf);
        AssertNear(from, line.GetPosition(0));
        // Index 100 is read as the curve's last point, so each curve's line must hold at least 101
        // positions.
        AssertNear(to, line.GetPosition(100));
    }
}
