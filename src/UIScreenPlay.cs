/*
 * Sets up the letter board each time the play screen is shown, and ExtraBtnScaleAnim grows the
 * bonus-word button to 1.3 times over 0.15 seconds, then tweens it back to scale one in the
 * completion callback.
 */
using UnityEngine;

public class UIScreenPlay : UIScreen
{
    [SerializeField]
    private LetterBoard m_LetterBoard       = null;
    [Tooltip("The bonus words button, which grows and shrinks back when a bonus word is found.")]
    [SerializeField]
    private Transform   m_ExtraWordButton   = null;

    public override void OnShow(object data)
    {
        m_LetterBoard.Setup();
    }

    public void ExtraBtnScaleAnim()
    {
        Tween.ScaleTo(m_ExtraWordButton, Vector3.one * 1.3f, 0.15f, Tween.TweenStyle.EaseOut, () =>
        {
            Tween.ScaleTo(m_ExtraWordButton, Vector3.one, 0.15f, Tween.TweenStyle.EaseOut, null);
        });
    }
}
