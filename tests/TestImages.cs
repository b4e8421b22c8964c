/*
 * Helpers for the tests. Fill paints every pixel of a new 24-bit bitmap one colour. Load replaces
 * the shared image list with entries named b0, b1 and so on, and marks the one at the model index
 * as the model, or none for -1.
 */
using ImageCompear.Bitmaps;
using ImageCompear.Data;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ImageCompear.Tests
{
    /// <summary>
    /// Bitmaps made for the tests, and CData.ListOfBitmaps filled as Form1 fills it.
    /// </summary>
    static class TestImages
    {
        public static Bitmap Fill(int width, int height, Color color)
        {
            // Three bytes a pixel, which the stride arithmetic in the tests expects.
            var bitmap = new Bitmap(width, height, PixelFormat.Format24bppRgb);
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                    bitmap.SetPixel(x, y, color);
            return bitmap;
        }

        public static void Load(int model, params Bitmap[] bitmaps)
        {
            CData.ListOfBitmaps = new List<CBitmap>();
            for (int i = 0; i < bitmaps.Length; i++)
                CData.ListOfBitmaps.Add(new CBitmap { NameBitmap = "b" + i, OryginalBitmap = bitmaps[i], ModelBitmap = i == model });
        }
    }
}
