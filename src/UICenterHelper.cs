/*
 * Static helpers that lay out two UI elements side by side, centered as a group on local x 0, from
 * their preferred widths plus a gap.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class UICenterHelper
    {
        public static void CenterImageWithText(UnityEngine.UI.Image img, UnityEngine.UI.Text text, float offset)
        {
            float textW = text.preferredWidth;
            float imgW = img.preferredWidth;
            
            float totalLength = textW + imgW + offset;
            // Example: image 40, text 100, offset 10 give total 150 and startX -75, so the image
            // center goes to -55 and the text to -25.
            float startX = -totalLength * 0.5f;
            
            Vector3 imgPos = img.transform.localPosition;
            imgPos.x = startX + imgW * 0.5f;
            img.transform.localPosition = imgPos;

            Vector3 textPos = text.transform.localPosition;
            // The image is placed by its center, but the text position is set to the left edge of
            // its span.
            textPos.x = startX + imgW + offset;
            text.transform.localPosition = textPos;
        }


        /// <summary>
        /// Same layout for two texts: the first is placed by its center, the second at the left
        /// edge of its span.
        /// </summary>
        public static void CenterTextWithText(UnityEngine.UI.Text textOne, UnityEngine.UI.Text textTwo, float offset)
        {
            float textW1 = textOne.preferredWidth;
            float textW2 = textTwo.preferredWidth;

            float totalLength = textW1 + textW2 + offset;
            float startX = -totalLength * 0.5f;

            Vector3 textPos1 = textOne.transform.localPosition;
            textPos1.x = startX + textW1 * 0.5f;
            textOne.transform.localPosition = textPos1;

            Vector3 textPos2 = textTwo.transform.localPosition;
            textPos2.x = startX + textW1 + offset;
            textTwo.transform.localPosition = textPos2;
        }
    }
}
