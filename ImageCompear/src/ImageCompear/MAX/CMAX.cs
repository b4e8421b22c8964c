/*
 * Scores every loaded bitmap against the one CData.FindModelBitmap reports as the model. Both
 * images are split into an x-by-y grid of tiles, and each tile gets the largest difference found
 * in it: MAX compares pixels directly and HMAX compares histogram rows. The score goes to each
 * other bitmap's ResultMAX, the model's ResultMAX is set to -1, and the per-tile values go to
 * Form1.TreeList as one row per non-model bitmap. Each tile pair invokes progressHandler, and when
 * Form1.normalizatin is set the scores are rebuilt from tile values scaled by the largest one.
 */
using ImageCompear.Data;
using ImageCompear.GUI;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace ImageCompear.MAX
{
    class CMAX
    {
        /// <summary>
        /// Invoked once per tile pair. The chain starts with increaseProgress, so Progress advances
        /// even with no subscribers.
        /// </summary>
        private static dProgress progressHandler = new dProgress(increaseProgress);
        /// <summary>
        /// This counter accumulates across runs and is never reset in this class.
        /// </summary>
        public static int Progress = 0;
        public delegate void dProgress();

        public static event dProgress EProgres
        {
            // Synchronized on a static accessor locks on the CMAX type, so concurrent += and -=
            // calls on progressHandler do not overwrite each other.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { progressHandler += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { progressHandler -= value; }
        }

        /// <summary>
        /// Index of the model in CData.ListOfBitmaps. It is set at the start of each run and later
        /// used to map result rows back to bitmaps.
        /// </summary>
        private static int modelBitmap;

        private static void increaseProgress()
        {
            Progress++;
        }

        /// <summary>
        /// For each tile pair, the largest per-pixel sum of absolute B, G and R differences (0 to
        /// 765) becomes the tile value. The bitmap's score is the square root of the summed squared
        /// tile values divided by x*y.
        /// </summary>
        public static unsafe void MAX(int x, int y)
        {
            modelBitmap = CData.FindModelBitmap();
            if (modelBitmap >= 0)
            {
                List<double> listMAX;
                List<List<double>> ListOfResult = new List<List<double>>();
                // Starts at -1 so any real tile value, which is at least 0, replaces it. It stays
                // -1 when nothing is compared, which skips normalization.
                double maxResultMAX = -1;

                CData.ListOfBitmaps[modelBitmap].ResultMAX = -1;

                List<Bitmap> ListOfModelTiles = CData.DivideBitmap(CData.ListOfBitmaps[modelBitmap].OryginalBitmap, x, y);

                for (int i = 0; i < CData.ListOfBitmaps.Count; i++)
                {
                    listMAX = new List<double>();
                    if (i != modelBitmap)
                    {
                        // Tiles are paired with model tiles by index, so this list needs at least
                        // as many tiles as the model's list.
                        List<Bitmap> ListOfTiles = CData.DivideBitmap(CData.ListOfBitmaps[i].OryginalBitmap, x, y);

                        double resultMAX = 0;
                        for (int n = 0; n < ListOfModelTiles.Count; n++)
                        {
                            progressHandler();
                            // When tile sizes differ, the compared tile is resized to the model
                            // tile's size and the using block disposes the original. This lets
                            // both pixel buffers be walked with the model's width and height.
                            if (ListOfModelTiles[n].Width != ListOfTiles[n].Width || ListOfModelTiles[n].Height != ListOfTiles[n].Height)
                                using (Bitmap tile = ListOfTiles[n])
                                    ListOfTiles[n] = CData.ResizeBitmap(tile, ListOfModelTiles[n].Width, ListOfModelTiles[n].Height);

                            double max = -1;

                            // Locking as Format24bppRgb yields three bytes per pixel in B, G, R
                            // order whatever the source format, which is why red is read at offset
                            // 2.
                            BitmapData bmpData = ListOfModelTiles[n].LockBits(new Rectangle(0, 0, ListOfModelTiles[n].Width, ListOfModelTiles[n].Height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
                            BitmapData bmpData2 = ListOfTiles[n].LockBits(new Rectangle(0, 0, ListOfTiles[n].Width, ListOfTiles[n].Height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);

                            byte* bmpPtr = (byte*)bmpData.Scan0;
                            byte* bmpPtr2 = (byte*)bmpData2.Scan0;

                            int heights = ListOfModelTiles[n].Height, widths = ListOfModelTiles[n].Width;
                            for (int j = 0; j < heights; j++)
                            {
                                for (int k = 0; k < widths; k++)
                                {
                                    // Example: pixels (R,G,B) = (200,100,50) and (190,120,50) give
                                    // 10 + 20 + 0 = 30.
                                    double temp = Math.Abs(*(bmpPtr + 2) - *(bmpPtr2 + 2)) + Math.Abs(*(bmpPtr + 1) - *(bmpPtr2 + 1)) + Math.Abs((*bmpPtr) - (*bmpPtr2));

                                    bmpPtr += 3;
                                    bmpPtr2 += 3;
                                    if (temp > max)
                                        max = temp;
                                }
                                // Rows are padded to Stride bytes, so the tail is skipped to reach
                                // the next row. For example, a 5-pixel row uses 15 bytes and a
                                // stride of 16 skips 1.
                                bmpPtr += bmpData.Stride - widths * 3;
                                bmpPtr2 += bmpData2.Stride - widths * 3;
                            }
                            ListOfModelTiles[n].UnlockBits(bmpData);
                            ListOfTiles[n].UnlockBits(bmpData2);
                            resultMAX += max * max;
                            if (maxResultMAX < max)
                                maxResultMAX = max;
                            listMAX.Add(max);
                       }
                        // Example with x = 2, y = 1 and tile values 30 and 40: (900 + 1600) / 2 =
                        // 1250, whose square root is about 35.36.
                        CData.ListOfBitmaps[i].ResultMAX = Math.Sqrt(resultMAX / (x * y));
                        ListOfResult.Add(listMAX);
                        // Only this bitmap's tiles are disposed here; the model tiles are reused
                        // for the next bitmap.
                        ListOfTiles.ForEach(tile => tile.Dispose());
                        ListOfTiles.Clear();
                    }
                }

                // TreeList receives this same list object, so the normalization below also changes
                // what TreeList holds.
                Form1.TreeList = ListOfResult;
                if (Form1.normalizatin && maxResultMAX > 0)
                {
                    for (int l = 0; l < ListOfResult.Count; l++)
                        for (int k = 0; k < ListOfResult[l].Count; k++)
                        {
                            // Dividing by the largest tile value over all bitmaps puts every entry
                            // in 0 to 1.
                            ListOfResult[l][k] = ListOfResult[l][k] / maxResultMAX;
                        }

                    for(int l = 0; l < ListOfResult.Count ; l++)
                    {
                        double result = 0;
                        for (int k = 0; k < ListOfResult[l].Count; k++)
                        {
                            // With normalization the score becomes a bare sum of squares, with no
                            // division by x*y and no square root. It replaces the score set in the
                            // loop.
                            result += ListOfResult[l][k] * ListOfResult[l][k];
                        }
                        // Rows exist only for non-model bitmaps. With the model at index 1, rows 0
                        // and 1 belong to bitmaps 0 and 2.
                        int index = l < modelBitmap ? l : l + 1;
                        CData.ListOfBitmaps[index].ResultMAX = result;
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
        /// Same flow as MAX, but each tile pair is compared through CData.GetHistogram. The tile
        /// value is the largest, over 256 rows, of the summed absolute differences in columns 0 to
        /// 2.
        /// </summary>
        public static void HMAX(int x, int y)
        {
            modelBitmap = CData.FindModelBitmap();
            if (modelBitmap >= 0)
            {
                List<double> listMAX;
                List<List<double>> ListOfResult = new List<List<double>>();
                double maxResultMAX = -1;

                CData.ListOfBitmaps[modelBitmap].ResultMAX = -1;

                List<Bitmap> ListOfModelTiles = CData.DivideBitmap(CData.ListOfBitmaps[modelBitmap].OryginalBitmap, x, y);

                for (int i = 0; i < CData.ListOfBitmaps.Count; i++)
                {
                    listMAX = new List<double>();
                    if (i != modelBitmap)
                    {
                        List<Bitmap> ListOfTiles = CData.DivideBitmap(CData.ListOfBitmaps[i].OryginalBitmap, x, y);

                        double resultMAX = 0;
                        for (int n = 0; n < ListOfModelTiles.Count; n++)
                        {
                            progressHandler();

                            // Resizing first means both histograms are built from tiles with the
                            // same pixel count.
                            if (ListOfModelTiles[n].Width != ListOfTiles[n].Width || ListOfModelTiles[n].Height != ListOfTiles[n].Height)
                                using (Bitmap tile = ListOfTiles[n])
                                    ListOfTiles[n] = CData.ResizeBitmap(tile, ListOfModelTiles[n].Width, ListOfModelTiles[n].Height);

                            double[,] bmpData = CData.GetHistogram(ListOfModelTiles[n]);
                            double[,] bmpData2 = CData.GetHistogram(ListOfTiles[n]);

                            double max = -1;
                            for (int j = 0; j < 256; j++)
                            {

                                double temp = Math.Abs(bmpData[j, 2] - bmpData2[j, 2]) + Math.Abs(bmpData[j, 1] - bmpData2[j, 1]) + Math.Abs(bmpData[j, 0] - bmpData2[j, 0]);

                                if (temp > max)
                                    max = temp;
                            }

                            resultMAX += max * max;
                            if (maxResultMAX < max)
                                maxResultMAX = max;
                            listMAX.Add(max);

                            
                        }
                        CData.ListOfBitmaps[i].ResultMAX = Math.Sqrt(resultMAX / (x * y));
                        ListOfResult.Add(listMAX);
                        ListOfTiles.ForEach(tile => tile.Dispose());
                        ListOfTiles.Clear();
                    }
                }

                Form1.TreeList = ListOfResult;
                // Normalization and the row-to-bitmap mapping work exactly as in MAX.
                if (Form1.normalizatin && maxResultMAX > 0)
                {
                    for (int l = 0; l < ListOfResult.Count; l++)
                        for (int k = 0; k < ListOfResult[l].Count; k++)
                        {
                            ListOfResult[l][k] = ListOfResult[l][k] / maxResultMAX;
                        }

                    for (int l = 0; l < ListOfResult.Count; l++)
                    {
                        double result = 0;
                        for (int k = 0; k < ListOfResult[l].Count; k++)
                        {
                            result += ListOfResult[l][k] * ListOfResult[l][k];
                        }
                        int index = l < modelBitmap ? l : l + 1;
                        CData.ListOfBitmaps[index].ResultMAX = result;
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
