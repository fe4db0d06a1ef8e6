/*
 * Holds a board tile's index, letter, and picked and found flags, and tints its background while
 * the tile is picked.
 */
using UnityEngine;
using UnityEngine.UI;

public class LetterTile : MonoBehaviour
{
    [SerializeField]
    private Image   m_BackgroundImage   = null;
    [Tooltip("The tint of the background while the tile is picked.")]
    [SerializeField]
    private Color   m_SelectedColor     = new Color(1f, 0.8f, 0.3f, 1f);

    public int      TileIndex   { get; set; }
    public char     Letter      { get; set; }
    public bool     Selected    { get; private set; }
    public bool     Found       { get; set; }

    public Image BackgroundImage
    {
        get { return m_BackgroundImage; }
    }

    /// <summary>
    /// Unpicking always sets the tint to white, not back to any earlier color.
    /// </summary>
    public void SetSelected(bool selected)
    {
        Selected = selected;
        m_BackgroundImage.color = selected ? m_SelectedColor : Color.white;
    }
}
