/*
 * Places two UI elements side by side, separated by offset, so the pair is centred on the parent's
 * x = 0; only x changes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class UICenterHelper
    {
        public static void CenterImageWithText(Image img, Text text, float offset)
        {
            // recalculate the width of text component
            float textWidth = text.preferredWidth;
            float imageWidth = img.preferredWidth;
            float totalWidth = textWidth + imageWidth + offset;

            // Example: with an image 40 wide, text 100 wide and offset 10, total is 150, start is
            // -75, the image centre is -55 and the text x is -25.
            float originPosX = -totalWidth * 0.5f;

            Vector3 imagePos = img.transform.localPosition;
            imagePos.x = originPosX + imageWidth * 0.5f;
            img.transform.localPosition = imagePos;

            Vector3 textPos = text.transform.localPosition;
            // The image is placed by its centre but the text by its left edge, so the pair lines
            // up only when the text's pivot is on its left side.
            textPos.x = originPosX + imageWidth + offset;
            text.transform.localPosition = textPos;

        }

        public static void CenterTextWithText(Text textOne, Text textTwo, float offset)
        {
            // recalculate the width of text component
            float textOneWidth = textOne.preferredWidth;
            float textTwoWidth = textTwo.preferredWidth;
            float totalWidth = textOneWidth + textTwoWidth + offset;

            float originPosX = -totalWidth * 0.5f;

            Vector3 textOnePos = textOne.transform.localPosition;
            textOnePos.x = originPosX + textOneWidth * 0.5f;
            textOne.transform.localPosition = textOnePos;

            Vector3 textTwoPos = textTwo.transform.localPosition;
            // Uses the same layout, placing the first text by its centre and the second by its
            // left edge.
            textTwoPos.x = originPosX + textOneWidth + offset;
            textTwo.transform.localPosition = textTwoPos;
        }
    }
}
