/*
 * Builds a colour profile of a bitmap by counting each pixel into one of four RGB-dominance
 * classes and into hue, saturation and brightness histograms, all stored as percentages of the
 * pixel count. Every public Create overload ends in Create(string, Bitmap), which checks a static
 * cache keyed by name before calling the private constructor. The constructor adds a named profile
 * to the cache itself. So a profile is only reused when it was built under a non-empty name while
 * caching was on.
 */
using System;
using System.Collections.Generic;
using System.Drawing;



namespace ImageSimilarityCalculator
{
    public class ColorMap
    {
        public static Dictionary<string, ColorMap> cache = new Dictionary<string, ColorMap>();

        /// <summary>
        /// The path is also the cache key, but the file is opened before the cache lookup in
        /// Create(string, Bitmap).
        /// </summary>
        public static ColorMap Create(string url)
        {
            using (Bitmap b = new Bitmap(url))
            {
                return Create(url, b);
            }
        }
        /// <summary>
        /// Passing an empty name means the result is neither looked up in nor stored into the
        /// cache.
        /// </summary>
        public static ColorMap Create(System.Drawing.Image i)
        {
            using (Bitmap b = new Bitmap(i))
            {
                return Create("", b);
            }
        }

        public static ColorMap Create(System.Drawing.Bitmap b)
        {
            return Create("", b);
        }

        public static ColorMap Create(string name, System.Drawing.Image i)
        {
            using (Bitmap b = new Bitmap(i))
            {
                return Create(name, b);
            }
        }

        /// <summary>
        /// A cache hit returns the shared instance built earlier, not a fresh one.
        /// </summary>
        public static ColorMap Create(string name, System.Drawing.Bitmap b)
        {
            if (ColorMap.enableCache && name != "" && cache.ContainsKey(name))
            {
                return cache[name];
            }
            else
            {
                return new ColorMap(name, b);
            }
        }

        /// <summary>
        /// Empty means the profile is never cached.
        /// </summary>
        public string name = "";

        /// <summary>
        /// Percent of pixels in each RGB class. Every pixel lands in exactly one class, so r, g, b
        /// and m add up to 100.
        /// </summary>
        public double r = 0.0d;
        public double g = 0.0d;
        public double b = 0.0d;
        public double m = 0.0d;

        public double countR = 0.0d;
        public double countG = 0.0d;
        public double countB = 0.0d;
        public double countM = 0.0d;

        public double[] v;
        public double[] h;
        public double[] s;

        public double[] countV;
        public double[] countH;
        public double[] countS;

        public static bool enableCache = true;

        /// <summary>
        /// The field initialiser runs before the constructor body, so the histogram arrays are
        /// always sized 10.
        /// </summary>
        public int hsvStep = 10;

        private ColorMap(string name, Bitmap b)
        {
            this.name = name;

            this.v = new double[hsvStep];
            this.h = new double[hsvStep];
            this.s = new double[hsvStep];
            this.countV = new double[hsvStep];
            this.countH = new double[hsvStep];
            this.countS = new double[hsvStep];
            for (int i = 0; i < hsvStep; ++i)
            {
                this.v[i] = 0.0;
                this.h[i] = 0.0;
                this.s[i] = 0.0;
                this.countV[i] = 0.0;
                this.countH[i] = 0.0;
                this.countS[i] = 0.0;
            }

            Color c;
            for (int i = 0; i < b.Height; ++i)
            {
                for (int j = 0; j < b.Width; ++j)
                {
                    c = b.GetPixel(j, i);

                    //RGB
                    if (c.R > c.G && c.R > c.B) countR++;
                    else if (c.G > c.B) countG++;
                    else if (c.G != c.B) countB++;
                    else countM++;

                    //HSV
                    this.countH[(int)Math.Round(c.GetHue() / 360f * (this.hsvStep - 1))]++;
                    this.countS[(int)Math.Round(c.GetSaturation() * (this.hsvStep - 1))]++;
                    this.countV[(int)Math.Round(c.GetBrightness() * (this.hsvStep - 1))]++;
                }
            }
            int area = b.Width * b.Height;

            // Uses this.b because the parameter b is the bitmap.
            this.r = countR * 100.0 / area;
            this.g = countG * 100.0 / area;
            this.b = countB * 100.0 / area;
            this.m = countM * 100.0 / area;

            for (int i = 0; i < hsvStep; ++i)
            {
                this.h[i] = countH[i] * 100.0 / area;
                this.s[i] = countS[i] * 100.0 / area;
                this.v[i] = countV[i] * 100.0 / area;
            }

            if (this.name != "" && ColorMap.enableCache)
            {
                cache[this.name] = this;
            }
        }


    }
}
