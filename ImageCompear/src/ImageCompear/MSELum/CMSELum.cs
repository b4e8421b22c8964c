/*
 * Compares each non-model bitmap with the model through a luminance measure. Each tile becomes an
 * array of values by weighting R, G and B into Y and mapping it through Y / (Y + 12.6 * Y^0.63),
 * and tile pairs are scored by summed squared differences. MSELum builds one value per pixel, and
 * HMSELum builds one per histogram row. The divide helpers share modelX and modelY, so the model
 * must be divided first with model = true to tell later calls the size to resize other tiles to;
 * both public methods keep that order. Results go to ResultMSELum and Form1.TreeList, with
 * progress per tile pair and optional normalization.
 */
using ImageCompear.Data;
using ImageCompear.GUI;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace ImageCompear.MSELum
{
    class CMSELum
    {
        public delegate void dProgress();

        public static event dProgress EProgres
        {
            // Synchronized accessors lock on the CMSELum type, so concurrent EProgres changes are
            // not lost.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { progressHandler += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { progressHandler -= value; }
        }

        /// <summary>
        /// Set per run and used to map result rows back to bitmaps.
        /// </summary>
        private static int modelBitmap;
        /// <summary>
        /// Tile size of the model, written when dividing with model = true and read when dividing
        /// other bitmaps. Both start at 0.
        /// </summary>
        private static int modelX = 0;
        private static int modelY = 0;
        private static dProgress progressHandler = new dProgress(increaseProgress);
        /// <summary>
        /// This tile-pair count accumulates across runs and is never reset in this class.
        /// </summary>
        public static int Progress = 0;

        private static void increaseProgress()
        {
            Progress++;
        }

        /// <summary>
        /// Splits b into y rows of x tiles in row-major order. For each tile it returns the mapped
        /// luminance values in row-major pixel order.
        /// </summary>
        private static unsafe List<double[]> divideBitmapToLuminance(Bitmap b, int x, int y, bool model)
        {
            List<double[]> ListOfDoubles = new List<double[]>();
            for (int l = 0; l < y; l++)
                for (int k = 0; k < x; k++)
                {
                    
                    // Tile size rounds down and is clamped to at least 1. Width 10 with x = 3
                    // gives w = 3, tiles start at 0, 3 and 6, and column 9 is never used. If the
                    // width is below x, every tile starts at 0.
                    int w = b.Width / x, h = b.Height / y;
                    if (w == 0) w = 1;
                    if (h == 0) h = 1;
                    Bitmap mybmp = b.Clone(new Rectangle(k * (b.Width / x), l * (b.Height / y), w, h), b.PixelFormat);

                    // Every model tile has the same w by h size, so the last one written equals
                    // all of them.
                    if (model)
                    {
                        modelX = mybmp.Width;
                        modelY = mybmp.Height;
                    }
                    else
                    {
                        // Other bitmaps' tiles are resized to the model tile size so both arrays
                        // get the same length. The using block disposes the unresized clone.
                        if (mybmp.Width != modelX || mybmp.Height != modelY)
                        {
                            using (Bitmap tile = mybmp)
                                mybmp = CData.ResizeBitmap(tile, modelX, modelY);
                        }
                    }
                    

                    double[] doubles = new double[mybmp.Width * mybmp.Height];
                    // Locking as 24bpp gives B, G, R byte order, hence red at offset 2.
                    BitmapData bmpData = mybmp.LockBits(new Rectangle(0, 0, mybmp.Width, mybmp.Height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
                    byte* bmpPtr = (byte*)bmpData.Scan0;
                    int heights = mybmp.Height, widths = mybmp.Width;
                    for (int i = 0; i < heights; i++)
                    {
                        for (int j = 0; j < widths; j++)
                        {

                            // Weights R, G and B into one luminance value from 0 to 255.
                            double temp = *(bmpPtr + 2) * 0.299 + *(bmpPtr + 1) * 0.587 + (*bmpPtr) * 0.114;
                            // Zero would make the mapping below 0 / 0. With 0.001, black maps to
                            // about 0.006 instead of NaN.
                            if (temp == 0) temp = 0.001;
                            // Example: 255 gives 255 / (255 + 12.6 * 32.8), about 0.38. Results
                            // lie between 0 and 1 and grow with luminance.
                            doubles[i * widths + j] = temp / (temp + 12.6 * Math.Pow(temp, 0.63));
                            bmpPtr += 3;
                        }
                        bmpPtr += bmpData.Stride - widths * 3;
                    }
                    mybmp.UnlockBits(bmpData);
                    // The clone, or its resized copy, is released here; only the values are kept.
                    mybmp.Dispose();
                    ListOfDoubles.Add(doubles);
                }
            return ListOfDoubles;

        }

        /// <summary>
        /// The tile value is the sum of squared differences of mapped values. The score squares
        /// tile values, averages over x*y, divides by the compared bitmap's pixel count, and takes
        /// the square root.
        /// </summary>
        public static void MSELum(int x, int y)
        {
            modelBitmap = CData.FindModelBitmap();
            if (modelBitmap >= 0)
            {
                List<double> listGL;
                List<List<double>> MSELumBliscosc = new List<List<double>>();
                double maxResultGL = -1;

                CData.ListOfBitmaps[modelBitmap].ResultMSELum = -1;

                // Must run before the loop because this call, with model = true, sets modelX and
                // modelY for the calls below.
                List<double[]> ListOfDoubles = divideBitmapToLuminance(CData.ListOfBitmaps[modelBitmap].OryginalBitmap, x, y, true);

                for (int i = 0; i < CData.ListOfBitmaps.Count; i++)
                {
                    listGL = new List<double>();
                    if (i != modelBitmap)
                    {


                        List<double[]> ListOfDoubles2 = divideBitmapToLuminance(CData.ListOfBitmaps[i].OryginalBitmap, x, y, false);

                        double resultGL = 0;
                        for (int n = 0; n < ListOfDoubles.Count; n++)
                        {
                            progressHandler();
                            double divAll = 0;
                            for (int j = 0; j < ListOfDoubles[n].Length; j++)
                            {
                                // Both arrays have modelX * modelY entries because of the resize,
                                // so index j stays in range for both.
                                double Div = (ListOfDoubles[n][j] - ListOfDoubles2[n][j]) * (ListOfDoubles[n][j] - ListOfDoubles2[n][j]);
                                divAll += Div;
                            }
                            resultGL += divAll * divAll;
                            if (maxResultGL < divAll)
                                maxResultGL = divAll;
                            listGL.Add(divAll);
                        }
                        resultGL /= x * y;
                        // Example: x = y = 1, a tile sum of 0.5 and a 4-pixel image give 0.25 / 1
                        // / 4 = 0.0625, for a score of 0.25.
                        CData.ListOfBitmaps[i].ResultMSELum = Math.Sqrt(resultGL / (CData.ListOfBitmaps[i].OryginalBitmap.Width * CData.ListOfBitmaps[i].OryginalBitmap.Height));
                        MSELumBliscosc.Add(listGL);
                        ListOfDoubles2.Clear();
                    }
                }
                // Shares the list object, so TreeList sees the normalized values when
                // normalization runs.
                Form1.TreeList = MSELumBliscosc;
                if (Form1.normalizatin && maxResultGL > 0)
                {
                    for (int l = 0; l < MSELumBliscosc.Count; l++)
                        for (int k = 0; k < MSELumBliscosc[l].Count; k++)
                        {
                            // Scales tile values to 0 to 1 against the largest over all bitmaps.
                            MSELumBliscosc[l][k] = MSELumBliscosc[l][k] / maxResultGL;
                        }

                    for (int l = 0; l < MSELumBliscosc.Count; l++)
                    {
                        double result = 0;
                        for (int k = 0; k < MSELumBliscosc[l].Count; k++)
                        {
                            // The normalized score is the plain sum of squares, without averaging
                            // or square root.
                            result += MSELumBliscosc[l][k] * MSELumBliscosc[l][k];
                        }
                        // Loop index l counts rows of the result list, which skip the model.
                        int index = l < modelBitmap ? l : l + 1;
                        CData.ListOfBitmaps[index].ResultMSELum = result;
                    }
                }
                ListOfDoubles.Clear();
            }
            else
                MessageBox.Show("Nie wybrano obrazka głównego");
            GC.Collect();
        }

        /// <summary>
        /// Histogram variant: each tile becomes 256 values. Row i combines columns 2, 1 and 0 of
        /// CData.GetHistogram with the same weights and mapping used for pixels.
        /// </summary>
        private static List<double[]> hDivideBitmapToLuminance(Bitmap b, int x, int y, bool model)
        {
            List<double[]> ListOfDoubles = new List<double[]>();
            for (int l = 0; l < y; l++)
                for (int k = 0; k < x; k++)
                {
                    int w = b.Width / x, h = b.Height / y;
                    if (w == 0) w = 1;
                    if (h == 0) h = 1;
                    Bitmap mybmp = b.Clone(new Rectangle(k * (b.Width / x), l * (b.Height / y), w, h), b.PixelFormat);
                    if (model)
                    {
                        modelX = mybmp.Width;
                        modelY = mybmp.Height;
                    }
                    else
                    {
                        if (mybmp.Width != modelX || mybmp.Height != modelY)
                        {
                            using (Bitmap tile = mybmp)
                                mybmp = CData.ResizeBitmap(tile, modelX, modelY);
                        }
                    }
                    double[] doubles = new double[256];
                    double[,] temp = CData.GetHistogram(mybmp);
                    // The tile is disposed as soon as its histogram is built.
                    mybmp.Dispose();
                    for (int i = 0; i < 256; i++)
                    {
                        double temp2 = temp[i, 2] * 0.299 + temp[i, 1] * 0.587 + (temp[i, 0]) * 0.114;
                        // Same zero guard as for pixels, so a row of zeros maps to a small value
                        // rather than NaN.
                        if (temp2 == 0) temp2 = 0.001;
                        doubles[i] = temp2 / (temp2 + 12.6 * Math.Pow(temp2, 0.63));
                    }
                    ListOfDoubles.Add(doubles);
                }
            return ListOfDoubles;

        }

        /// <summary>
        /// Same flow as MSELum with histogram values, so the score divides by 256 instead of a
        /// pixel count.
        /// </summary>
        public static void HMSELum(int x, int y)
        {
            modelBitmap = CData.FindModelBitmap();
            if (modelBitmap >= 0)
            {
                List<double> listGL;
                List<List<double>> MSELumBliscosc = new List<List<double>>();
                double maxResultGL = -1;

                CData.ListOfBitmaps[modelBitmap].ResultMSELum = -1;

                // Divided first so modelX and modelY are set before the other bitmaps are divided.
                List<double[]> ListOfDoubles = hDivideBitmapToLuminance(CData.ListOfBitmaps[modelBitmap].OryginalBitmap, x, y, true);

                for (int i = 0; i < CData.ListOfBitmaps.Count; i++)
                {
                    listGL = new List<double>();
                    if (i != modelBitmap)
                    {
                        List<double[]> ListOfDoubles2 = hDivideBitmapToLuminance(CData.ListOfBitmaps[i].OryginalBitmap, x, y, false);

                        double resultGL = 0;
                        for (int n = 0; n < ListOfDoubles.Count; n++)
                        {
                            progressHandler();
                            double divAll = 0;
                            for (int j = 0; j < ListOfDoubles[n].Length; j++)
                            {
                                double Div = (ListOfDoubles[n][j] - ListOfDoubles2[n][j]) * (ListOfDoubles[n][j] - ListOfDoubles2[n][j]);
                                divAll += Div;
                            }
                            resultGL += divAll * divAll;
                            if (maxResultGL < divAll)
                                maxResultGL = divAll;
                            listGL.Add(divAll);
                        }
                        resultGL /= x * y;
                        // Example: x = 2, y = 1 with tile sums 0.2 and 0.4 gives (0.04 + 0.16) / 2
                        // = 0.1, then 0.1 / 256, whose square root is about 0.0198.
                        CData.ListOfBitmaps[i].ResultMSELum = Math.Sqrt(resultGL / 256);
                        MSELumBliscosc.Add(listGL);
                        ListOfDoubles2.Clear();
                    }
                }
                Form1.TreeList = MSELumBliscosc;
                if (Form1.normalizatin && maxResultGL > 0)
                {
                    for (int l = 0; l < MSELumBliscosc.Count; l++)
                        for (int k = 0; k < MSELumBliscosc[l].Count; k++)
                        {
                            MSELumBliscosc[l][k] = MSELumBliscosc[l][k] / maxResultGL;
                        }


                    for (int l = 0; l < MSELumBliscosc.Count; l++)
                    {
                        double result = 0;
                        for (int k = 0; k < MSELumBliscosc[l].Count; k++)
                        {
                            result += MSELumBliscosc[l][k] * MSELumBliscosc[l][k];
                        }
                        // As in MSELum, row l belongs to bitmap l before the model and to l + 1
                        // after it.
                        int index = l < modelBitmap ? l : l + 1;
                        CData.ListOfBitmaps[index].ResultMSELum = result;
                    }
                }
                ListOfDoubles.Clear();
            }
            else
                MessageBox.Show("Nie wybrano obrazka głównego");
            GC.Collect();
        }

    }
}
