/*
 * Brightens a texture in place by reshaping each pixel's red, green and blue through an inverted
 * power curve; alpha is left unchanged.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace MerchantSeas
{
    public class ColorAdjust
    {
        public static void brighten(Texture2D tex, float brightnessAdjust)
        {
            Color[] pixels = new Color[tex.Width * tex.Height];
            // Copies the pixels out, adjusts them, then writes them back into the same texture
            // with SetData.
            tex.GetData(pixels);

            for (int i = 0; i < tex.Width * tex.Height; i++)
            {
                Color pix = pixels[i];

                pix.R = brighten(pix.R, brightnessAdjust);
                pix.G = brighten(pix.G, brightnessAdjust);
                pix.B = brighten(pix.B, brightnessAdjust);

                pixels[i] = pix;
            }

            tex.SetData(pixels);
        }

        /// <summary>
        /// Example with brightness 1.8 and adjust 0: 128 inverts to 127/255 ≈ 0.498, which raised
        /// to 1.8 gives ≈ 0.285, so 72.6, re-inverted gives 182. Values 0 and 255 map to
        /// themselves.
        /// </summary>
        public static byte brighten(byte colorByte, float brightnessAdjust)
        {
            float colorFloat = colorByte;

            // invert color
            colorFloat = 255f - colorFloat;

            // convert to 0-1
            colorFloat /= 255f;

            // exponentially adjust
            colorFloat = (float)Math.Pow(colorFloat, brightness + brightnessAdjust);

            // convert back to 0-255
            colorFloat *= 255f;

            // re-invert color
            colorFloat = 255f - colorFloat;

            // cut off 
            colorFloat = colorFloat > 255f ? 255f : colorFloat;
            // The clamp also catches a negative exponent, where an inverted 0 gives infinity and
            // the result falls to negative infinity.
            colorFloat = colorFloat < 0f ? 0f : colorFloat;

            // convert back to byte and return
            return (byte)colorFloat;
        }

        /// <summary>
        /// Base exponent added to every adjustment; a total above 1 lightens, below 1 darkens.
        /// </summary>
        public static float brightness = 1.8f;
    }
}
