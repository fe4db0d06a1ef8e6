/*
 * Builds the game's object tree in code, sets each component's serialized fields through
 * reflection, and then drives the scene by calling the same handlers that clicks and drags would
 * call. Load must run first, because every input method reads the fields it fills, such as Board,
 * Pan, ChapterRows and LevelRows. Objects used as prefabs hang under a separate inactive "Assets"
 * object, and the live objects hang under a root that stays inactive until all wiring is done.
 * After each click or release, a fixed number of frames runs through EngineLoop, so that slides
 * and screen changes can advance before the caller reads the scene.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The scene the engine would load, built in code with its serialized fields set as the editor
/// would, and the player's clicks and drags on it. The example and the tests use it.
/// </summary>
public class GameScene
{
    /// <summary>
    /// The number of frames run after a row click, a release and each Program input, so that work
    /// spread over several frames has time to move on before the scene is read.
    /// </summary>
    public const int FRAMES_PER_INPUT = 30;

    public GameManager          Game;
    public UIScreenController   UI;
    public LetterBoard          Board;
    public DoorController       Door;
    public BezierManager        Bezier;
    /// <summary>
    /// Load fills this array with the eight curves; index i-1 holds the curve whose BezierIndex is
    /// i.
    /// </summary>
    public BezierCurve[]        Curves = new BezierCurve[8];
    public Text                 GoldText;
    public Text                 PickedText;
    public Text                 DoorText;
    public GameObject           DoorButtons;
    public Transform            ChapterRows;
    public Transform            LevelRows;
    public Transform            Pan;
    public Transform            LineContainer;
    public Transform            ExtraWordButton;

    /// <summary>
    /// One pointer event is shared by Drag and Release, so Release ends the drag at the last
    /// position Drag set.
    /// </summary>
    private PointerEventData    m_Pointer = new PointerEventData();

    /// <summary>
    /// Unloads the scene that is there, builds it anew and runs its first frame.
    /// </summary>
    public static GameScene Load()
    {
        SceneManager.UnloadScene();
        GameScene scene = new GameScene();
        // Prefabs are assets: they sit under an inactive object and never wake.
        GameObject assets = new GameObject("Assets");
        assets.SetActive(false);
        GameObject root = new GameObject("Scene");
        // While the root is inactive, no component under it wakes; GameManager's Awake reads
        // m_LetterTilePrefab and m_GoldText, so those fields must be set before the root is
        // activated.
        root.SetActive(false);

        Add<Camera>("Main Camera", root.transform);
        scene.Game = Add<GameManager>("GameManager", root.transform);
        Canvas canvas = Add<Canvas>("Canvas", root.transform);
        canvas.transform.localPosition = new Vector3(540, 960, 0);
        scene.GoldText = Add<Text>("GoldText", canvas.transform);
        scene.UI = Add<UIScreenController>("Screens", canvas.transform);

        LetterTile tile = Add<LetterTile>("LetterTile", assets.transform);
        Size(tile, 80, 80);
        Set(tile, "m_BackgroundImage", tile.gameObject.AddComponent<Image>());
        // Sprite i is named after the letter 'A'+i; for example, i = 2 gives "C", which keeps the
        // A-to-Z order the tooltip asks for.
        Set(scene.Game, "m_LetterSprites", Enumerable.Range(0, 26).Select(i => new Sprite { name = ((char)('A' + i)).ToString() }).ToArray());
        Set(scene.Game, "m_LetterTilePrefab", tile);
        Set(scene.Game, "m_GoldText", scene.GoldText);
        Set(scene.Game, "m_UIController", scene.UI);

        ChapterListItem chapterRow = Add<ChapterListItem>("ChapterRow", assets.transform);
        foreach (string part in new[] { "Content", "Chapter", "Info" })
        {
            // The field name is built from the part name: "Content" gives m_ContentText, "Chapter"
            // gives m_ChapterText and "Info" gives m_InfoText.
            Set(chapterRow, "m_" + part + "Text", Add<Text>(part, chapterRow.transform));
        }
        Set(chapterRow, "m_IconImaget", Add<Image>("Icon", chapterRow.transform));
        Set(chapterRow, "m_CompletedImage", Add<Image>("Completed", chapterRow.transform));
        Set(chapterRow, "m_Bk2Image", Add<Image>("Background", chapterRow.transform));
        LevelListItem levelRow = Add<LevelListItem>("LevelRow", assets.transform);
        Set(levelRow, "m_LevelText", Add<Text>("Level", levelRow.transform));
        Set(levelRow, "m_InfoText", Add<Text>("Info", levelRow.transform));
        Set(levelRow, "m_IconImage", Add<Image>("Icon", levelRow.transform));
        Set(levelRow, "m_CompletedImage", Add<Image>("Completed", levelRow.transform));

        // Screen creates each screen inactive, together with its Rows container, and hands that
        // container back; the container becomes the list that ClickRow and Print read.
        UIScreenChapters chapters = Screen<UIScreenChapters>("ChapterList", scene.UI.transform, out scene.ChapterRows);
        Set(chapters, "m_ChapterItemPrefab", chapterRow);
        UIScreenLevels levels = Screen<UIScreenLevels>("LevelList", scene.UI.transform, out scene.LevelRows);
        Set(levels, "m_LevelItemPrefab", levelRow);
        UIScreenPlay play = Screen<UIScreenPlay>("Play", scene.UI.transform, out _);
        // The order must follow UISCREENTYPE, because GetScreenInfo indexes this array by the
        // enum's value.
        Set(scene.UI, "m_Screens", new UIScreen[] { chapters, levels, play });

        scene.Board = Add<LetterBoard>("LetterBoard", play.transform);
        scene.Pan = Add<RectTransform>("Pan", scene.Board.transform);
        Size(scene.Pan, 400, 400);
        scene.LineContainer = Add<RectTransform>("Line", scene.Board.transform);
        scene.PickedText = Add<Text>("PickedLetters", scene.Board.transform);
        Image segment = Add<Image>("LineSegment", assets.transform);
        Size(segment, 0, 12);
        Image lineEnd = Add<Image>("LineEnd", assets.transform);
        Size(lineEnd, 24, 24);
        Set(scene.Board, "m_UICanvas", canvas);
        Set(scene.Board, "m_EnableLine", true);
        Set(scene.Board, "m_LineSegmentPrefab", segment);
        Set(scene.Board, "m_LineEndPrefab", lineEnd);
        Set(scene.Board, "m_LineContainer", scene.LineContainer);
        Set(scene.Board, "m_PanObject", scene.Pan.gameObject);
        Set(scene.Board, "m_ShowLetterText", scene.PickedText);
        Set(scene.Board, "m_BtSound", Add<AudioSource>("ButtonSound", scene.Board.transform));
        scene.ExtraWordButton = Add<Image>("ExtraWordsButton", play.transform).transform;
        Set(play, "m_LetterBoard", scene.Board);
        Set(play, "m_ExtraWordButton", scene.ExtraWordButton);

        scene.Door = Add<DoorController>("Door", canvas.transform);
        scene.DoorButtons = Add<RectTransform>("DoorButtons", scene.Door.transform).gameObject;
        scene.DoorText = Add<Text>("ContentSwitch", scene.DoorButtons.transform);
        Set(scene.Door, "m_doorBtRoot", scene.DoorButtons);
        Set(scene.Door, "m_ContentFunText", scene.DoorText);

        scene.Bezier = Add<BezierManager>("BezierManager", root.transform);
        scene.Bezier.mouseSphereObj = Add<Transform>("MouseSphere", scene.Bezier.transform).gameObject;
        // The loop counts from 1 to 8 because the BezierManager fields are named by curve number;
        // for i = 3, BezierObj3_1 gets the Start mark and BezierObj3_4 gets the End mark. GetField
        // with a name only finds public fields, and a name with no such field gives null, so
        // SetValue would throw.
        for (int i = 1; i <= 8; i++)
        {
            BezierCurve curve = Add<BezierCurve>("Curve" + i, scene.Bezier.transform);
            curve.BezierIndex = i;
            curve.mark1 = Add<Transform>("Start", curve.transform).gameObject;
            curve.mark2 = Add<Transform>("Control1", curve.transform).gameObject;
            curve.mark3 = Add<Transform>("Control2", curve.transform).gameObject;
            curve.mark4 = Add<Transform>("End", curve.transform).gameObject;
            curve.bezierLine = Add<LineRenderer>("Line", curve.transform).gameObject;
            typeof(BezierManager).GetField("BezierObj" + i + "_1").SetValue(scene.Bezier, curve.mark1);
            typeof(BezierManager).GetField("BezierObj" + i + "_4").SetValue(scene.Bezier, curve.mark4);
            scene.Curves[i - 1] = curve;
        }

        // Activating the root wakes every component under it. The frame that follows runs the
        // Start methods, and GameManager's Start shows the chapter list before Load returns.
        root.SetActive(true);
        EngineLoop.RunFrames(1);
        return scene;
    }

    public UIScreen ShownScreen
    {
        get
        {
            // Screens are checked in enum order, and the first whose own object is active wins.
            // Show leaves the earlier screen active unless hideCurrent is set, so more than one
            // screen can be active at once. The result is null when none is active.
            foreach (UIScreenController.UISCREENTYPE screenType in Enum.GetValues(typeof(UIScreenController.UISCREENTYPE)))
            {
                if (UI.GetScreenInfo(screenType).gameObject.activeSelf)
                {
                    return UI.GetScreenInfo(screenType);
                }
            }
            return null;
        }
    }

    public static List<Transform> Children(Transform parent)
    {
        // Only active children are kept, in sibling order, so inactive pooled copies and hidden
        // parts are left out.
        return Enumerable.Range(0, parent.childCount).Select(parent.GetChild).Where(child => child.gameObject.activeSelf).ToList();
    }

    /// <summary>
    /// The tiles on the board, in their order around the circle.
    /// </summary>
    public List<LetterTile> Tiles
    {
        // Tiles are sorted by TileIndex rather than by sibling order, since the pool hands out its
        // copies in any order.
        get { return Children(Pan).Select(t => t.GetComponent<LetterTile>()).OrderBy(t => t.TileIndex).ToList(); }
    }

    /// <summary>
    /// Clicks row n (from 1) of a list, then runs the frames; a list that is not shown gets no
    /// click.
    /// </summary>
    public void ClickRow(Transform rows, int n)
    {
        // activeInHierarchy also looks at the parent screen; a Rows container is active on its own
        // but counts as not shown while its screen is hidden.
        if (!rows.gameObject.activeInHierarchy)
        {
            Debug.Log("  that list is not shown");
            return;
        }
        // n counts from 1, so n = 2 takes index 1; an n outside the shown rows throws from the
        // list indexer.
        Transform row = Children(rows)[n - 1];
        ChapterListItem chapterItem = row.GetComponent<ChapterListItem>();
        // Chapter rows and level rows share this method; a row without a ChapterListItem is
        // treated as a level row.
        if (chapterItem)
        {
            chapterItem.OnClick();
        }
        else
        {
            row.GetComponent<LevelListItem>().OnClick();
        }
        EngineLoop.RunFrames(FRAMES_PER_INPUT);
    }

    /// <summary>
    /// Presses the pointer on the tile of the word's first letter and moves it from tile to tile,
    /// with frames between; a letter with no free tile leaves the pointer between the tiles.
    /// </summary>
    public void Drag(string word)
    {
        List<LetterTile> free = Tiles;
        for (int i = 0; i < word.Length; i++)
        {
            // Word letters are upper-cased before comparing, and each tile that is used is removed
            // from the free list. For "SEES", the second S therefore gets a different S tile than
            // the first. When no tile is left, the pointer goes to the centre of Pan.
            LetterTile tile = free.FirstOrDefault(t => t.Letter == char.ToUpper(word[i]));
            free.Remove(tile);
            m_Pointer.position = tile ? tile.transform.position : Pan.position;
            if (i == 0)
            {
                // OnBeginDrag is called only for the first letter; OnDrag is then called for every
                // letter, the first included.
                Board.OnBeginDrag(m_Pointer);
            }
            Board.OnDrag(m_Pointer);
            EngineLoop.RunFrames(2);
        }
    }

    /// <summary>
    /// Ends the drag at the last position Drag set, then runs the frames that let a found word's
    /// effects settle.
    /// </summary>
    public void Release()
    {
        Board.OnEndDrag(m_Pointer);
        EngineLoop.RunFrames(FRAMES_PER_INPUT);
    }

    public void DragAndRelease(string word)
    {
        Drag(word);
        Release();
    }

    private static T Add<T>(string name, Transform parent) where T : Component
    {
        GameObject gameObject = new GameObject(name, typeof(RectTransform));
        gameObject.transform.SetParent(parent, false);
        // Every object is made with a RectTransform, so sizing works on any of them. A request for
        // Transform or RectTransform returns that existing component, because a second transform
        // cannot be added.
        return typeof(T) == typeof(RectTransform) || typeof(T) == typeof(Transform) ? gameObject.GetComponent<T>() : gameObject.AddComponent<T>();
    }

    private static T Screen<T>(string name, Transform parent, out Transform rows) where T : UIScreen
    {
        T screen = Add<T>(name, parent);
        // Screens start hidden; only UIScreenController.Show activates one and calls its OnShow.
        screen.gameObject.SetActive(false);
        rows = Add<RectTransform>("Rows", screen.transform);
        Set(screen, "m_RowContainer", rows);
        return screen;
    }

    /// <summary>
    /// The cast holds because Add gives every object a RectTransform.
    /// </summary>
    private static void Size(Component component, float width, float height)
    {
        ((RectTransform)component.transform).sizeDelta = new Vector2(width, height);
    }

    private static void Set(object target, string fieldName, object value)
    {
        // The walk goes up through the base types because DeclaredOnly makes each lookup see only
        // that type's own fields, and the private fields of a base class are not found from a
        // derived type. When no level declares the name, this throws MissingFieldException instead
        // of leaving the field null.
        for (Type type = target.GetType(); type != null; type = type.BaseType)
        {
            FieldInfo field = type.GetField(fieldName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
            if (field != null)
            {
                field.SetValue(target, value);
                return;
            }
        }
        throw new MissingFieldException(target.GetType().Name, fieldName);
    }
}
