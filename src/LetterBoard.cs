/*
 * Runs the letter wheel for the current level. Setup places one tile per letter of the level's
 * word on a circle. Drag events select tiles under the pointer to spell m_SelectedWord, while a
 * line and a BezierManager trail follow. On drag end, TrySelectWord checks the word, reports an
 * answer or an extra word to GameManager, and clears the selection. Initialize must run before
 * Setup does anything, and Start calls it if nothing has. Tiles come from
 * GameManager.LetterTilePool.
 */
using System.Collections.Generic;
using Games.Table;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LetterBoard : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    [Tooltip("The Canvas that letterTileContainer is in. This is used to get the size of the tiles in relation to the actual screen size so we can tell when the mouse is over a tile.")]
    [SerializeField]
    private Canvas  m_UICanvas      = null;
    [Tooltip("If this is selected then a line will be draw showing the selected tiles.")]
    [SerializeField]
    private bool    m_EnableLine    = false;
    [Tooltip("The prefab to use when creating the line through selected letters, should be a circle so the corners don't look weird.")]
    [SerializeField]
    private Image   m_LineSegmentPrefab     = null;
    [Tooltip("The prefab to use for the end of the line through selected letters.")]
    [SerializeField]
    private Image   m_LineEndPrefab    = null;
    [Tooltip("The transform that the line segments will be added to.")]
    [SerializeField]
    private RectTransform   m_LineContainer    = null;
    [SerializeField]
    GameObject      m_PanObject = null;     //存放 字母格子的容器
    [SerializeField]
    Text            m_ShowLetterText = null; //显示选择字母的Text
    [SerializeField]
    AudioSource     m_BtSound = null;   //按钮音效组件

    /// <summary>
    /// Tiles in the order of the word's letters; each tile's TileIndex is its position here.
    /// </summary>
    private List<LetterTile>    m_LetterTiles           = null;
    /// <summary>
    /// Tiles in the order the player picked them; this order drives the line.
    /// </summary>
    private List<LetterTile>    m_SelectedLetterTiles   = null;
    private ObjectPool          m_LineSegmentPool       = null;
    private Image               m_LineEnd               = null;
    private int                 m_CurrentBoardSize      = 0;

    private bool m_bInitialize = false;

    private string m_SelectedWord               = string.Empty;

    public void OnBeginDrag(PointerEventData eventData)
    {
        // Index 0 marks the start of a new trail, so the first tile hit sets its starting point.
        BezierManager.Instance.curBezierIndex = 0;
        BezierManager.Instance.needIncreaseBezierIndex = false;
        UpdateSelectedTiles(eventData.position);
    }

    public void OnDrag(PointerEventData eventData)
    {
        // The trail's end sphere follows the pointer, flattened onto z = 0.
        Vector3 worldPos = Camera.main.ScreenToWorldPoint(eventData.position);
        BezierManager.Instance.mouseSphereObj.transform.position = new Vector3(worldPos.x, worldPos.y, 0f);
        UpdateSelectedTiles(eventData.position);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // The word is checked before the trail is hidden; the selection itself is cleared inside
        // TrySelectWord.
        TrySelectWord();
        BezierManager.Instance.showBezier = false;
    }

    public void Initialize()                                    // 格子初始化
    {
        m_bInitialize = true;
        m_LetterTiles           = new List<LetterTile>();
        m_SelectedLetterTiles   = new List<LetterTile>();
        // Six segments are made up front, parented to m_LineContainer.
        m_LineSegmentPool       = new ObjectPool(m_LineSegmentPrefab.gameObject, 6, m_LineContainer);   //实例化 对象池
        m_LineEnd               = Instantiate(m_LineEndPrefab);
        m_LineEnd.transform.SetParent(m_LineContainer, false);
        m_LineEnd.gameObject.SetActive(false);

        Setup();
    }

    public void Setup()
    {
        // Before Initialize the tile lists are null, so Setup returns without doing anything.
        if (!m_bInitialize)
        {
            return;
        }

        // 重置基本数据
        Reset();
        m_LetterTiles.Clear();
        m_SelectedLetterTiles.Clear();
        string word = GameManager.Instance.DictionaryLibInfo.GetWordByLevel(GameManager.Instance.SelfDataInfo.nCurLevelIndex);
        char[] charsWord = word.ToCharArray();
        int iLength = charsWord.Length;
        // create the letter tiles
        for (int i = 0; i < iLength; i++)
        {
            LetterTile letterTile = GameManager.Instance.LetterTilePool.GetObject().GetComponent<LetterTile>();
            letterTile.TileIndex = i;
            letterTile.Letter = char.ToUpper(charsWord[i]);
            // Letters must be A to Z after upper-casing, so 'C' gives sprite 2; any other
            // character gives an index outside LetterSprites.
            int spriteIndex = letterTile.Letter - 'A';          //  'A' == 65  确定 Sptite索引 对应图片
            letterTile.BackgroundImage.sprite = GameManager.Instance.LetterSprites[spriteIndex];
            letterTile.transform.SetParent(m_PanObject.transform, false);
            //设置 字母格子 的位置
            var panRectTransform = m_PanObject.transform as RectTransform;
            // The radius is 55% of half the pan width, so a width of 400 gives 110.
            float radius = panRectTransform.sizeDelta.x * 0.5f * 0.55f;
            // Sine for x and cosine for y put tile 0 at the top and go clockwise; four letters
            // land top, right, bottom, left.
            float angle = (2 * Mathf.PI) / iLength * i;
            letterTile.transform.localPosition = new Vector3(radius * Mathf.Sin(angle), radius * Mathf.Cos(angle), 0);

            letterTile.gameObject.SetActive(true);
            float scale = 0.8f;
            letterTile.transform.localScale = new Vector3(scale, scale, scale);

            m_LetterTiles.Add(letterTile);
        }
    }

    /// <summary>
    /// Rotates the letters one step along the tiles without moving the tiles, so "ABCD" becomes
    /// "DABC". The count comes from the level's word, so it must match the tiles Setup made for
    /// that level.
    /// </summary>
    public void ShuffleOnce()
    {
        string word = GameManager.Instance.DictionaryLibInfo.GetWordByLevel(GameManager.Instance.SelfDataInfo.nCurLevelIndex);
        char[] charsWord = word.ToCharArray();
        int iLength = charsWord.Length;
        if (iLength < 2)
        {
            return;
        }

        char letterTmp = m_LetterTiles[iLength - 1].Letter;
        // Walking down from the end lets each tile take its neighbour's letter before that
        // neighbour is overwritten; the last letter was saved first for tile 0.
        for (int i = 1; i < m_LetterTiles.Count; i++)
        {
            int index = m_LetterTiles.Count - i;
            m_LetterTiles[index].Letter = m_LetterTiles[index - 1].Letter;
            int spriteIndex = m_LetterTiles[index].Letter - 'A';          //  'A' == 65  确定 Sptite索引 对应图片
            m_LetterTiles[index].BackgroundImage.sprite = GameManager.Instance.LetterSprites[spriteIndex];
        }
        m_LetterTiles[0].Letter = letterTmp;
        int spriteIndex0 = m_LetterTiles[0].Letter - 'A';          //  'A' == 65  确定 Sptite索引 对应图片
        m_LetterTiles[0].BackgroundImage.sprite = GameManager.Instance.LetterSprites[spriteIndex0];
    }

    void Start()
    {
        if (!m_bInitialize)
        {
            Initialize();
        }
    }

    private void Reset()
    {
        // Tiles go back under this object, inactive, with their selected and found flags off; the
        // shown word is emptied too.
        for (int i = 0; i < m_LetterTiles.Count; i++)
        {
            if (m_LetterTiles[i] != null)
            {
                m_LetterTiles[i].SetSelected(false);
                m_LetterTiles[i].Found = false;
                m_LetterTiles[i].gameObject.SetActive(false);
                m_LetterTiles[i].transform.SetParent(this.transform, false);
            }
        }

        m_SelectedWord = string.Empty;
        m_ShowLetterText.text = string.Empty;
    }

    private void UpdateSelectedTiles(Vector2 position)
    {
        // Each added tile sets needIncreaseBezierIndex, so curBezierIndex advances once, on the
        // pointer update after that tile was added.
        if (BezierManager.Instance.needIncreaseBezierIndex == true)
        {
            BezierManager.Instance.curBezierIndex += 1;
            BezierManager.Instance.needIncreaseBezierIndex = false;
        }
        for (int i = 0; i < m_LetterTiles.Count; i++)
        {
            if (m_LetterTiles[i] != null)
            {
                Vector2 tilePos = Camera.main.WorldToScreenPoint(m_LetterTiles[i].transform.position);                   //取得 相机下 的格子的坐标
                var tileRT = m_LetterTiles[i].transform as RectTransform;
                // The hit test uses a square box in screen pixels, sized from the tile width times
                // the canvas scale: a 100-wide tile at scale 1.5 centred at (300, 400) spans x 225
                // to 375 and y 325 to 475.
                float tileSize = tileRT.sizeDelta.x * m_UICanvas.scaleFactor;
                float tileTopEdge = tilePos.y + (tileSize / 2);
                float tileBottomEdge = tilePos.y - (tileSize / 2);
                float tileLeftEdge = tilePos.x - (tileSize / 2);
                float tileRightEdge = tilePos.x + (tileSize / 2);
                if (position.x > tileLeftEdge && position.x < tileRightEdge
                    && position.y > tileBottomEdge && position.y < tileTopEdge)
                {
                    // Passing back over a tile already picked or found adds nothing, so each tile
                    // appears at most once per word.
                    if (!m_LetterTiles[i].Selected                                          //没选中
                        && !m_LetterTiles[i].Found && CheckCanSelectTile(i))       //并且 没查找过
						{		
                            AddSelectedLetter(m_LetterTiles[i]);                               //添加 到路径
                            // Only the first tile of a drag turns the trail on and sets its
                            // starting point.
                            if (BezierManager.Instance.curBezierIndex == 0)
                            {
                                BezierManager.Instance.showBezier = true;
                                Vector3 firstPos = new Vector3(m_LetterTiles[i].transform.position.x, m_LetterTiles[i].transform.position.y, 0);
                                BezierManager.Instance.BezierObj1_1.transform.position = firstPos;
                            }
                            Vector3 worldPos = new Vector3(m_LetterTiles[i].transform.position.x, m_LetterTiles[i].transform.position.y, 0);
                            BezierManager.Instance.mouseSphereObj.transform.position = worldPos;
                            BezierManager.Instance.needIncreaseBezierIndex = true;
                        }
                        // Whenever the pointer is over any tile, the sphere snaps to that tile's
                        // centre.
                        Vector3 world = new Vector3(m_LetterTiles[i].transform.position.x, m_LetterTiles[i].transform.position.y, 0);
                        BezierManager.Instance.mouseSphereObj.transform.position = world;
                    
                    // Only the first tile under the pointer is handled.
                    break;
				}
			}
		}
    }

    /// <summary>
    /// Returns false when a tile with this TileIndex is already in the selection; this check works
    /// alongside the tile's Selected flag.
    /// </summary>
    private bool CheckCanSelectTile(int tileIndex)
    {
        if (m_SelectedLetterTiles.Count == 0)
        {
            return true;
        }

        for (int i = 0; i < m_SelectedLetterTiles.Count; i++)
        {
            if (m_SelectedLetterTiles[i].TileIndex == tileIndex)
            {
                return false;
            }
        }

        return true;
    }

    private void AddSelectedLetter(LetterTile letterTile)
    {
        letterTile.SetSelected(true);
        m_SelectedLetterTiles.Add(letterTile);
        // The word is built in lower case for the dictionary checks and shown in upper case.
        m_SelectedWord  += char.ToLower(letterTile.Letter);
        m_ShowLetterText.text = m_SelectedWord.ToUpper();
        UpdateLine();
        if (m_BtSound != null)
        {
            m_BtSound.Play();
        }
    }

    private void TrySelectWord()
    {
        // A valid word that is an answer for the current level goes to OnWordFound. Otherwise, if
        // IsValidAnswerLength accepts it, it is stored as an extra word and the extra button on
        // the play screen animates. Any other word is dropped.
        if (GameManager.Instance.DictionaryLibInfo.IsValidWord(m_SelectedWord))
        {
            if (GameManager.Instance.DictionaryLibInfo.IsValidAnswer(GameManager.Instance.SelfDataInfo.nCurLevelIndex, m_SelectedWord))
            {
                GameManager.Instance.OnWordFound(m_SelectedWord);
            }
            else if (GameManager.Instance.DictionaryLibInfo.IsValidAnswerLength(GameManager.Instance.SelfDataInfo.nCurLevelIndex, m_SelectedWord))
            {
                GameManager.Instance.AddOneExtraWord(m_SelectedWord);
                UIScreenPlay uiData = GameManager.Instance.UIController.GetScreenInfo(UIScreenController.UISCREENTYPE.SCREEN_PLAY) as UIScreenPlay;
                if (uiData)
                {
                    uiData.ExtraBtnScaleAnim();
                }
                Debug.Log("Extra word!");    
            }
        }
        // The sound plays whatever the outcome.
        if (m_BtSound != null)
        {
            m_BtSound.Play();
        }

        // The selection is cleared on every drag end, but the shown text keeps the last word until
        // the next letter is added or Reset runs.
        for (int i = 0; i < m_SelectedLetterTiles.Count; i++)
        {
            m_SelectedLetterTiles[i].SetSelected(false);
        }
        m_SelectedLetterTiles.Clear();

        m_SelectedWord  = string.Empty;
        UpdateLine();
    }

    private void FoundWord(string word, List<LetterTile> letterTilesForWord)
    {
    }

    private bool FoundAllWords()
    {
        return false;
    }

    /// <summary>
    /// Does nothing unless m_EnableLine is set; otherwise it rebuilds the whole line from
    /// m_SelectedLetterTiles on each call.
    /// </summary>
    private void UpdateLine() 
    {
        if (!m_EnableLine)
        {
            return;
        }

        // Hiding every piece returns the segments to their pool; the end piece is hidden with them.
        for (int i = 0; i < m_LineContainer.childCount; i++)
        {
            m_LineContainer.GetChild(i).gameObject.SetActive(false);
        }
        // One segment from each picked tile to the next, centred between them and turned along
        // the line; its length is converted from screen pixels to canvas units.
        for (int i = 1; i < m_SelectedLetterTiles.Count; i++)
        {
            Vector3 from = m_SelectedLetterTiles[i - 1].transform.position;
            Vector3 delta = m_SelectedLetterTiles[i].transform.position - from;
            RectTransform segment = m_LineSegmentPool.GetObject().transform as RectTransform;
            segment.position = from + delta * 0.5f;
            segment.sizeDelta = new Vector2(delta.magnitude / m_UICanvas.scaleFactor, segment.sizeDelta.y);
            // The segment is turned to the angle of the step between the two tiles, so a step
            // straight up gives 90 degrees.
            segment.localEulerAngles = new Vector3(0, 0, Mathf.Atan2(delta.y, delta.x) * Mathf.Rad2Deg);
            segment.gameObject.SetActive(true);
        }
        // With no tile selected only the hiding step runs, so the line disappears entirely.
        if (m_SelectedLetterTiles.Count > 0)
        {
            m_LineEnd.transform.position = m_SelectedLetterTiles[m_SelectedLetterTiles.Count - 1].transform.position;
            m_LineEnd.gameObject.SetActive(true);
        }
	}
}
