/*
 * Checks colour maps, which give an image's pixels as percentage shares of a dominant channel and
 * of ten hue, saturation and brightness buckets; it also checks their name cache and how two maps
 * are compared share by share.
 */
using ImageSimilarityCalculator;
using System;
using System.Drawing;
using Xunit;

namespace ImageCompear.Tests
{
    public class ImageSimilarityTests
    {
        /// <summary>
        /// Builds a bitmap one pixel high with the given colours from left to right.
        /// </summary>
        static Bitmap Row(params Color[] pixels)
        {
            var bitmap = new Bitmap(pixels.Length, 1);
            for (int i = 0; i < pixels.Length; i++)
                bitmap.SetPixel(i, 0, pixels[i]);
            return bitmap;
        }

        static readonly Color red = Color.FromArgb(204, 0, 0), grey = Color.FromArgb(102, 102, 102);

        // r: two reds; g: a green and a red-green tie; b: two blues; m: four greys. Hue buckets
        // round(hue / 360 * 9): red and grey 0, the tie (60) 2, green (120) 3, blue (240) 6.
        // Saturation: 9 for the colours, 0 for the greys. Brightness round((max + min) / 2 * 9):
        // 204 and 102 give 4, the dark blue and grey 51 give 2, black 0, white 9.
        static Bitmap ten = Row(red, red, Color.FromArgb(0, 204, 0), Color.FromArgb(204, 204, 0), Color.FromArgb(0, 0, 204),
            Color.FromArgb(0, 0, 102), Color.Black, Color.White, grey, Color.FromArgb(51, 51, 51));

        [Fact]
        public void ColorMapGivesTheDominantChannelAndHsvBucketSharesInPercent()
        {
            ColorMap map = ColorMap.Create(ten);

            // With ten pixels each is worth 10 percent: the green and the tie both count under g,
            // and black, white and the two greys count under m.
            Assert.Equal(new[] { 20.0, 20, 20, 40 }, new[] { map.r, map.g, map.b, map.m });
            Assert.Equal(new double[] { 60, 0, 10, 10, 0, 0, 20, 0, 0, 0 }, map.h);
            Assert.Equal(new double[] { 40, 0, 0, 0, 0, 0, 0, 0, 0, 60 }, map.s);
            Assert.Equal(new double[] { 10, 0, 20, 0, 60, 0, 0, 0, 0, 10 }, map.v);
        }

        [Fact]
        public void ColorMapCachesNamedMapsOnlyWhileTheCacheIsOn()
        {
            // A fresh name keeps entries left in the static cache from matching. The second call
            // passes a different image, so getting the same object back shows that the name alone
            // is the key.
            string name = Guid.NewGuid().ToString();
            ColorMap named = ColorMap.Create(name, ten);
            Assert.Same(named, ColorMap.Create(name, Row(grey)));
            Assert.NotSame(ColorMap.Create(ten), ColorMap.Create(ten));
            Assert.False(ColorMap.cache.ContainsKey(""));

            ColorMap.enableCache = false;
            try
            {
                Assert.NotSame(named, ColorMap.Create(name, ten));
            }
            finally
            {
                // The switch is static, so it is turned back on even when the assertion fails.
                ColorMap.enableCache = true;
            }
        }

        [Fact]
        public void ImageSimilarityInfoComparesEachShareAsTheSmallerOverTheLarger()
        {
            ColorMap twoRedsOfFive = ColorMap.Create(Row(red, red, grey, grey, grey));

            var info = new ImageSimilarityInfo(ColorMap.Create(ten), twoRedsOfFive);
            // Red shares of 20 and 40 give 20 / 40 = 50.
            Assert.Equal(50, info.r, 9);
            Assert.Equal(0, info.g);

            info = new ImageSimilarityInfo(twoRedsOfFive, ColorMap.Create(Row(red, grey, grey, grey, grey)));
            Assert.Equal(50, info.r, 9);
            // Two zero green shares count as fully alike.
            Assert.Equal(100, info.g);

            Assert.Equal(100, new ImageSimilarityInfo(ColorMap.Create(ten), ColorMap.Create(ten)).similarity, 9);
        }
    }
}
