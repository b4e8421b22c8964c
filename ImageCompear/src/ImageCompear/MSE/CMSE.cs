/*
 * Scores each non-model bitmap against the model from CData.FindModelBitmap by tile-wise squared
 * error. MSE sums squared B, G and R differences over every pixel of a tile, while HMSE sums
 * squared differences over the 256 rows of two tile histograms. Both methods split images into an
 * x-by-y grid, resize mismatched tiles to the model tile's size, and collect one value per tile
 * into a row of Form1.TreeList. Each writes a score to ResultMSE and sets the model's to -1. Every
 * tile pair invokes progressHandler, and Form1.normalizatin triggers a rebuild of the scores from
 * scaled tile values.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using ImageCompear.Data;
using ImageCompear.GUI;

namespace ImageCompear.MSE
{
    class CMSE
    {
        public delegate void dProgress();

        public static event dProgress EProgres
        {
            // Synchronized makes add and remove lock on the CMSE type, so concurrent changes to
            // progressHandler do not overwrite each other.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { progressHandler += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { progressHandler -= value; }
        }
        /// <summary>
        /// Set at the start of each run and used afterwards to map result rows back to
        /// CData.ListOfBitmaps.
        /// </summary>
        private static int modelBitmap;
        /// <summary>
        /// Already holds increaseProgress before any subscriber is added, so Progress counts tile
        /// pairs whether or not anyone listens.
        /// </summary>
        private static dProgress progressHandler = new dProgress(increaseProgress);
        /// <summary>
        /// This count accumulates across runs; this class never resets it.
        /// </summary>
        public static int Progress = 0;

        private static void increaseProgress()
        {
            Progress++;
        }

        /// <summary>
        /// The tile value is the sum, over all pixels, of squared channel differences. The score
        /// squares those tile sums, averages them over x*y, divides by the compared bitmap's pixel
        /// count, and takes the square root.
        /// </summary>
        public static unsafe void MSE(int x, int y)
        {
            modelBitmap = CData.FindModelBitmap();
            if (modelBitmap >= 0)
            {
                List<double> listGK;
                List<List<double>> ListOfResult = new List<List<double>>();
                // Starts at -1 so the first tile sum, which is at least 0, replaces it. It stays
                // -1 when only the model exists, which skips normalization.
                double maxResultGK = -1;

                CData.ListOfBitmaps[modelBitmap].ResultMSE = -1;

                List<Bitmap> ListOfModelTiles = CData.DivideBitmap(CData.ListOfBitmaps[modelBitmap].OryginalBitmap, x, y);

                for (int i = 0; i < CData.ListOfBitmaps.Count; i++)
                {
                    listGK = new List<double>();
                    if (i != modelBitmap)
                    {
                        // Tiles are paired with model tiles by index, so this list needs at least
                        // as many tiles as the model's list.
                        List<Bitmap> ListOfTiles = CData.DivideBitmap(CData.ListOfBitmaps[i].OryginalBitmap, x, y);

                        double resultGK = 0;
                        for (int n = 0; n < ListOfModelTiles.Count; n++)
                        {
                            progressHandler();
                            // Resizing the compared tile to the model tile's size lets the loops
                            // below use the model's width and height for both buffers. The using
                            // block disposes the replaced tile.
                            if (ListOfModelTiles[n].Width != ListOfTiles[n].Width || ListOfModelTiles[n].Height != ListOfTiles[n].Height)
                                using (Bitmap tile = ListOfTiles[n])
                                    ListOfTiles[n] = CData.ResizeBitmap(tile, ListOfModelTiles[n].Width, ListOfModelTiles[n].Height);

                            double result = 0;

                            // Both tiles are locked as 24-bit data, so each pixel is three bytes
                            // in B, G, R order whatever format the bitmaps have.
                            BitmapData bmpData = ListOfModelTiles[n].LockBits(new Rectangle(0, 0, ListOfModelTiles[n].Width, ListOfModelTiles[n].Height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
                            BitmapData bmpData2 = ListOfTiles[n].LockBits(new Rectangle(0, 0, ListOfTiles[n].Width, ListOfTiles[n].Height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);

                            byte* bmpPtr = (byte*)bmpData.Scan0;
                            byte* bmpPtr2 = (byte*)bmpData2.Scan0;

                            int heights = ListOfModelTiles[n].Height, widths = ListOfModelTiles[n].Width;
                            for (int j = 0; j < heights; j++)
                            {
                                for (int k = 0; k < widths; k++)
                                {
                                   
                                    // Example: pixels (R,G,B) = (10,20,30) and (13,16,30) give 9 +
                                    // 16 + 0 = 25. One pixel adds at most 3 * 255 * 255 = 195075.
                                    double temp = (*(bmpPtr + 2) - *(bmpPtr2 + 2))
                                         * (*(bmpPtr + 2) - *(bmpPtr2 + 2))
                                         + (*(bmpPtr + 1) - *(bmpPtr2 + 1))
                                         * (*(bmpPtr + 1) - *(bmpPtr2 + 1))
                                         + ((*bmpPtr) - (*bmpPtr2)) * ((*bmpPtr) - (*bmpPtr2));
                                    bmpPtr += 3;
                                    bmpPtr2 += 3;
                                    result += temp;
                                }
                                // Skipping the stride padding moves each pointer to the start of
                                // the next row.
                                bmpPtr += bmpData.Stride - widths * 3;
                                bmpPtr2 += bmpData2.Stride - widths * 3;
                            }
                            ListOfModelTiles[n].UnlockBits(bmpData);
                            ListOfTiles[n].UnlockBits(bmpData2);

                            // Tile sums are squared again here, so tiles with large error weigh
                            // most in the score.
                            resultGK += result * result;
                            if (maxResultGK < result)
                                maxResultGK = result;
                            listGK.Add(result);
                        }
                        resultGK /= x * y;
                        // Example: x = y = 1, a tile sum of 10 and a 2-pixel image give 100 / 1 =
                        // 100, then 100 / 2 = 50, for a score of about 7.07. The pixel count is
                        // that of bitmap i itself, not of the model.
                        CData.ListOfBitmaps[i].ResultMSE = Math.Sqrt(resultGK / (CData.ListOfBitmaps[i].OryginalBitmap.Width * CData.ListOfBitmaps[i].OryginalBitmap.Height));
                        ListOfResult.Add(listGK);
                        // The model tiles stay alive for the next bitmap; only these tiles are
                        // disposed.
                        ListOfTiles.ForEach(tile => tile.Dispose());
                        ListOfTiles.Clear();
                    }
                }
                // TreeList gets this same list object, so it sees the normalized values if
                // normalization runs.
                Form1.TreeList = ListOfResult;
                if (Form1.normalizatin && maxResultGK > 0)
                {
                    for (int l = 0; l < ListOfResult.Count; l++)
                        for (int k = 0; k < ListOfResult[l].Count; k++)
                        {
                            // Scales every tile sum into 0 to 1 relative to the largest tile sum
                            // over all bitmaps.
                            ListOfResult[l][k] = ListOfResult[l][k] / maxResultGK;
                        }

                    for (int l = 0; l < ListOfResult.Count; l++)
                    {
                        double result = 0;
                        for (int k = 0; k < ListOfResult[l].Count; k++)
                        {
                            // The normalized score is a bare sum of squares, without the x*y and
                            // pixel-count divisions or the square root used above.
                            result += ListOfResult[l][k] * ListOfResult[l][k];
                        }
                        // Rows skip the model. With the model at index 0, row 0 is bitmap 1.
                        int index = l < modelBitmap ? l : l + 1;
                        CData.ListOfBitmaps[index].ResultMSE = result;
                    }
                }
                ListOfModelTiles.ForEach(tile => tile.Dispose());
                ListOfModelTiles.Clear();
            }
            else
                MessageBox.Show("Nie wybrano obrazka głównego");
            GC.Collect();
        }

        /// <summary>
        /// Histogram variant of MSE. The tile value is the sum, over 256 rows, of squared
        /// differences in columns 0 to 2 of the two CData.GetHistogram results, and the score
        /// divides by 256 instead of a pixel count.
        /// </summary>
        public static void HMSE(int x, int y)
        {
            modelBitmap = CData.FindModelBitmap();
            if (modelBitmap >= 0)
            {
                List<double> listGK;
                List<List<double>> ListOfResult = new List<List<double>>();
                double maxResultGK = -1;

                CData.ListOfBitmaps[modelBitmap].ResultMSE = -1;

                List<Bitmap> ListOfModelTiles = CData.DivideBitmap(CData.ListOfBitmaps[modelBitmap].OryginalBitmap, x, y);

                for (int i = 0; i < CData.ListOfBitmaps.Count; i++)
                {
                    listGK = new List<double>();
                    if (i != modelBitmap)
                    {
                        List<Bitmap> ListOfTiles = CData.DivideBitmap(CData.ListOfBitmaps[i].OryginalBitmap, x, y);

                        double resultGK = 0;
                        for (int n = 0; n < ListOfModelTiles.Count; n++)
                        {
                            progressHandler();

                            // Resizing before building the histograms makes both come from tiles
                            // of equal pixel count.
                            if (ListOfModelTiles[n].Width != ListOfTiles[n].Width || ListOfModelTiles[n].Height != ListOfTiles[n].Height)
                                using (Bitmap tile = ListOfTiles[n])
                                    ListOfTiles[n] = CData.ResizeBitmap(tile, ListOfModelTiles[n].Width, ListOfModelTiles[n].Height);

                            double result = 0;

                            double[,] bmpData = CData.GetHistogram(ListOfModelTiles[n]);
                            double[,] bmpData2 = CData.GetHistogram(ListOfTiles[n]);


                            for (int j = 0; j < 256; j++)
                            {

                                double temp = (bmpData[j, 2] - bmpData2[j, 2])
                                     * (bmpData[j, 2] - bmpData2[j, 2])
                                     + (bmpData[j, 1] - bmpData2[j, 1])
                                     * (bmpData[j, 1] - bmpData2[j, 1])
                                     + (bmpData[j, 0] - bmpData2[j, 0]) * (bmpData[j, 0] - bmpData2[j, 0]);

                                result += temp;
                            }
                            resultGK += result * result;
                            if (maxResultGK < result)
                                maxResultGK = result;
                            listGK.Add(result);
                        }
                        resultGK /= x * y;
                        // Example: x = 2, y = 1 with tile sums 4 and 8 gives (16 + 64) / 2 = 40,
                        // then 40 / 256, whose square root is about 0.395.
                        CData.ListOfBitmaps[i].ResultMSE = Math.Sqrt(resultGK / 256);
                        ListOfResult.Add(listGK);
                        ListOfTiles.ForEach(tile => tile.Dispose());
                        ListOfTiles.Clear();
                    }
                }
                Form1.TreeList = ListOfResult;
                // Normalization and the row index mapping are the same as in MSE.
                if (Form1.normalizatin && maxResultGK > 0)
                {
                    for (int l = 0; l < ListOfResult.Count; l++)
                        for (int k = 0; k < ListOfResult[l].Count; k++)
                        {
                            ListOfResult[l][k] = ListOfResult[l][k] / maxResultGK;
                        }

                    for (int l = 0; l < ListOfResult.Count; l++)
                    {
                        double result = 0;
                        for (int k = 0; k < ListOfResult[l].Count; k++)
                        {
                            result += ListOfResult[l][k] * ListOfResult[l][k];
                        }
                        int index = l < modelBitmap ? l : l + 1;
                        CData.ListOfBitmaps[index].ResultMSE = result;
                    }
                }
                ListOfModelTiles.ForEach(tile => tile.Dispose());
                ListOfModelTiles.Clear();
            }
            else
                MessageBox.Show("Nie wybrano obrazka głównego");
            GC.Collect();
        }

    }
}
