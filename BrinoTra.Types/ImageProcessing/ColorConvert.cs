using System;

namespace BrinoTra.Types.ImageProcessing
{
    /// <summary>
    /// RGB channels are in the range 0 to 255. Hue is in degrees, 0 to 360; saturation and value
    /// are in the range 0 to 1.
    /// </summary>
    public static class ColorConvert
    {
        /// <summary>
        /// The RGBtoHSV function converts the first three parameters (r, g, and b) — representing a
        /// color in the RGB color space — to colors in the HSV (hue, saturation, value) color space.
        /// The last three parameters are the output parameters for those HSV values (h, s, and v).
        /// Each input parameter for this function is expected to be within the range [0, 255]
        /// (inclusive) and represents the intensity of the corresponding color component (Red, Green,
        /// and Blue). The outputs s and v are within the range [0, 1] (inclusive) and h is within
        /// the range [0, 360];
        /// h represents the hue component of the color in the HSV space (essentially, which color),
        /// while s and v represent the saturation and value components for that color (which indicate
        /// how vivid and how bright the color, respectively).
        /// </summary>
        /// <param name="r">The red value of the RGB representation of the desired color; an integer within the range [0, 255]. Although it is not explicitly forced, there is no meaning for values outside this range.</param>
        /// <param name="g">The green value of the RGB representation of the desired color; an integer within the range [0, 255]. Although it is not explicitly forced, there is no meaning for values outside this range.</param>
        /// <param name="b">The blue value of the RGB representation of the desired color; an integer within the range [0, 255]. Although it is not explicitly forced, there is no meaning for values outside this range.</param>
        /// <param name="h">An OUTPUT to this function that represents the hue of the color in the HSV representation. This value is a float within the range [0.0, 360.0] that represents a rotational angle. If the color is pure red, green, or blue, 'h' would be 0.0, 120.0, or 240.0; respectively.</param>
        /// <param name="s">The saturation component of the HSV representation of the desired color; a float within the range [0.0, 1.0]. Low values of saturation will tend to result in white-gray-black, while a high value will tend to result in color.</param>
        /// <param name="v">The value component of the HSV representation of the desired color; a float within the range [0.0, 1.0]. Low values of value will tend to result in black, while larger values of value will result in color.</param>
        public static void RGBtoHSV(float r, float g, float b, out float h, out float s, out float v)
        {
            // r, g, b values are expected to be between 0 and 255
            // s = saturation, h = hue, v = value

            // To help understand hue, think of a full rainbow
            // Hue = angle around that rainbow

            float min = MIN(r, g, b);

            float max = MAX(r, g, b);
            // Example: r=255, g=128, b=0 gives max 255, delta 255, so v=1 and s=1, and
            // h=(128-0)/255*60 ≈ 30.1 degrees.
            v = max / 255; // ALSO NOTICE -- for off-colors like mauve, v will still be around 1 (it is "fully-lit")

            float delta = max - min;

            // Pure black has no hue and no saturation, so both are set to 0 before returning. This
            // also avoids dividing by a max of 0.
            if (max != 0) // Technically "seen colors" would have max > 0, since we don't see "perfect black"
                    s = delta / max; // Saturation is intensity: If intensity is 0, we have grayscale -- s == 0 for grayscale array elements
            else  // r = g = b = 0
            {
                    s = 0;
                    h = 0;
                    return;
            }
            // Channels differing by less than one unit are treated as gray; a hue is meaningless
            // here, so it is set to 0.
            if (Math.Abs(delta) < 1) // A direct comparison ("delta == 0") could succeed where it shouldn't // Technically this is when there is no difference between pure red, pure green, or pure blue; thus full grayscale
            {
                    h = 0;
            }
            else if (r == max) // between yellow & magenta -- This means that redness is the most prevalent of the rgb values
                h = (g - b) / delta; // between -1 & 1; negative values are wrapped below
            else if (g == max) // between cyan & yellow -- This means that greenness is the most prevalent of the rgb values
                    h = 2 + (b - r) / delta;  // between 1 & 3
            else  // between magenta & cyan -- This means that blueness was the most prevalent of the rgb values
                    h = 4 + (r - g) / delta;  // between 3 & 5

            h = h * 60; // degrees (0 - 360) // convert to degrees

            // a negative hue is wrapped into the range, like -120 would become 240
            if (h < 0)
                    h = h + 360;
        }

        private static float MAX(float r, float g, float b)
        {
            var max = r > g ? r : g;
            max = max > b ? max : b;
            return max;
        }

        private static float MIN(float r, float g, float b)
        {
            var min = r < g ? r : g;
            min = min < b ? min : b;
            return min;
        }

        /// <summary>
        /// The reverse of RGBtoHSV described above.
        /// </summary>
        public static void HSVtoRGB(out float r, out float g, out float b, float h, float s, float v)
        {
            // Expects hue in degrees and saturation and value in the range 0 to 1. Outputs are on
            // the 0 to 255 scale, without rounding.
            int i;
            float f, p, q, t;
            if (s == 0)
            {
                // achromatic (grey)
                r = g = b = v;
            }
            else
            {
                // Example: h=90, s=1, v=1 gives sector 1, f=0.5, so r=q=0.5, g=1, b=0, which
                // scales to 127.5, 255, 0.
                h /= 60;			// sector 0 to 5
                i = (int)Math.Floor(h);
                f = h - i;			// fractional part of h
                p = v * (1 - s);
                q = v * (1 - s * f);
                t = v * (1 - s * (1 - f));
                switch (i)
                {
                    case 0:
                    case 6:
                        r = v;
                        g = t;
                        b = p;
                        break;
                    case 1:
                        r = q;
                        g = v;
                        b = p;
                        break;
                    case 2:
                        r = p;
                        g = v;
                        b = t;
                        break;
                    case 3:
                        r = p;
                        g = q;
                        b = v;
                        break;
                    case 4:
                        r = t;
                        g = p;
                        b = v;
                        break;
                    // A hue of exactly 360 gives sector 6, which is handled like sector 0 above,
                    // since 360 degrees is the same hue as 0.
                    default:		// case 5:
                        r = v;
                        g = p;
                        b = q;
                        break;
                }
            }

            r *= 255;
            g *= 255;
            b *= 255;
        }
    }
}
