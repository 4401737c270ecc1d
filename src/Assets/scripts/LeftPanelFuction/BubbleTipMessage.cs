/*
 * Shows a tip bubble with a text label for `duration` seconds and then hides it.
 * `SetLableAndState` shows the bubble, restarts the timer and resizes the background to fit new
 * text. `Update` counts elapsed time while timing is active and hides the bubble once it reaches
 * `duration`.
 */
using UnityEngine;
using UnityEngine.UI;

public class BubbleTipMessage : MonoBehaviour
{

    public Image backImage;
    public Text showText;

    /// <summary>
    /// True only between a `SetLableAndState` call and the frame that hides the bubble.
    /// </summary>
    private bool isTiming = false;
    /// <summary>
    /// Holds elapsed seconds since the last show, not a timestamp; `SetLableAndState` resets it to
    /// 0.
    /// </summary>
    private float startTime = 0;
    public float duration = 3;

    private void Start()
    {
        backImage.gameObject.SetActive(false);
    }

    private void Update()
    {
        if (isTiming)
        {
            // The hide happens on the first frame after elapsed time reaches `duration`, so with 3
            // seconds at 60 fps the bubble stays up for about 180 frames.
            if (startTime < duration)
            {
                startTime += Time.deltaTime;
            }
            else
            {
                isTiming = false;
                backImage.gameObject.SetActive(false);
            }
        }
    }

    public void SetLableAndState(string showLable)
    {
        backImage.gameObject.SetActive(true);
        startTime = 0;
        isTiming = true;

        // Repeating the same message only restarts the timer and keeps the current background
        // size.
        if (showText.text != showLable)
        {
            showText.text = showLable;

            Font f = showText.font;
            // Glyphs must be in the font texture before `GetCharacterInfo` can return their
            // advance widths.
            f.RequestCharactersInTexture(showText.text, showText.fontSize, showText.fontStyle);

            CharacterInfo info = new CharacterInfo();
            float width = 0;

            char[] str = showText.text.ToCharArray();
            foreach (var item in str)
            {
                f.GetCharacterInfo(item, out info, showText.fontSize);
                width += info.advance;
            }
            // The text width is the sum of glyph advances, adjusted by the text rect's
            // `sizeDelta.x`; for example, advances totalling 120 with a text `sizeDelta.x` of -20
            // give a background width delta of 140, and the height stays unchanged.
            backImage.rectTransform.sizeDelta = new Vector2(width - showText.rectTransform.sizeDelta.x, backImage.rectTransform.sizeDelta.y); ;
        }
    }
}
