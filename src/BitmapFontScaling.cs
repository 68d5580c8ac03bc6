/*
 * Scales this object uniformly so a Text using a bitmap (non-dynamic) font is drawn at its
 * fontSize. Each frame it compares fontSize with the cached textSize, and on a change it re-reads
 * fontSize and the font's lineHeight and sets the scale to their ratio.
 */
using UnityEngine;
using UnityEngine.UI;

public class BitmapFontScaling : MonoBehaviour
{
    [SerializeField]
    private int textSize;
    private float bitmapFontOriginScale = 0;
    private Text targetText;

    public void Update()
    {
        if (targetText == null)
        {
            targetText = GetComponent<Text>();
        }
        if (targetText == null || targetText.font == null || targetText.font.dynamic)
        {
            return;
        }
        if (targetText.fontSize != textSize)
        {
            GetFontSize();
            UpdateScale();
        }
    }

    void GetFontSize()
    {
        textSize = targetText.fontSize;
        bitmapFontOriginScale = targetText.font.lineHeight;
    }

    void UpdateScale()
    {
        float newScale;
        // A zero or negative size or line height falls back to scale 1 instead of dividing by
        // zero.
        if (textSize <= 0 || bitmapFontOriginScale <= 0)
        {
            newScale = 1.0f;
        }
        else
        {
            // For example, fontSize 48 and lineHeight 32 give a scale of 1.5 on all three axes.
            newScale = textSize / bitmapFontOriginScale;
        }
        transform.localScale = new Vector3(newScale, newScale, newScale);
    }
}
