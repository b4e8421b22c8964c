/*
 * Scores every loaded image against the chosen model image, either pixel by pixel (NMSE) or by
 * comparing per-channel histograms (HNMSE). Both methods look up the model index, then cut the
 * model and each other image into tiles with the same x and y. For each tile pair they compute a
 * difference value, scaled by the products of the two images' channel means. They keep one row of
 * tile values per compared image, store a square-root score in ResultNMSE, and publish the rows to
 * Form1.TreeList. When Form1's normalization flag is set, every tile value is divided by the
 * largest one, and ResultNMSE is replaced by a sum of squares.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
namespace ImageCompear.NMSE
{
    class CNMSE
    {
        /// <summary>
        /// Static and shared by both methods; each call overwrites it at the start, and the
        /// normalization step reads it to map result rows back to list positions.
        /// </summary>
        static int modelBitmap;
        public delegate void dProgress();
        /// <summary>
        /// MethodImplOptions.Synchronized on these static accessors locks on the type, so
        /// subscribing and unsubscribing from different threads cannot interleave.
        /// </summary>
        public static event dProgress EProgres
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { progressHandler += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { progressHandler -= value; }
        }
        /// <summary>
        /// Starts out holding increaseProgress, so Invoke has a target even when nothing has
        /// subscribed, and every call also bumps Progress.
        /// </summary>
        private static dProgress progressHandler = new dProgress(increaseProgress);
        /// <summary>
        /// Rises by one per model tile for each non-model image, in either method; for example, 4
        /// tiles and 3 other images add 12.
        /// </summary>
        public static int Progress = 0;
        static void increaseProgress()
        {
            Progress++;
        }
        public static void NMSE(int x, int y)
        {
            // A negative index sends control to the message-box branch; GC.Collect still runs
            // afterwards.
            modelBitmap = Data.CData.FindModelBitmap();
            List<List<double>> wyniki = new List<List<double>>();
            double max = -1;
            if (modelBitmap >= 0)
            {
                // -1 marks the model so it cannot be mistaken for a real score, which is never
                // negative.
                Data.CData.ListOfBitmaps[modelBitmap].ResultNMSE = -1;
                double sr_R = 0, sr_G = 0, sr_B = 0;

                // Locking as Format24bppRgb gives 3 bytes per pixel, stored blue, green, red, so
                // scan[2] is red and scan[0] is blue.
                BitmapData pixelBitmapData = Data.CData.ListOfBitmaps[modelBitmap].OryginalBitmap.LockBits(new Rectangle(0, 0, Data.CData.ListOfBitmaps[modelBitmap].OryginalBitmap.Width, Data.CData.ListOfBitmaps[modelBitmap].OryginalBitmap.Height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
                unsafe
                {
                    byte* scan = (byte*)pixelBitmapData.Scan0;

                    int height = Data.CData.ListOfBitmaps[modelBitmap].OryginalBitmap.Height;
                    int width = Data.CData.ListOfBitmaps[modelBitmap].OryginalBitmap.Width;

                    for (int r = 0; r < height; r++)//do srednich wartosci skladowych koloru
                    {
                        for (int c = 0; c < width; c++)
                        {
                            sr_R += scan[2];
                            sr_G += scan[1];
                            sr_B += scan[0];
                            scan += 3;
                        }
                        // Rows are padded out to Stride; for example, with width 5 (15 bytes) and
                        // a Stride of 16, one byte is skipped to reach the next row.
                        scan += pixelBitmapData.Stride - width * 3;
                    }
                }
                Data.CData.ListOfBitmaps[modelBitmap].OryginalBitmap.UnlockBits(pixelBitmapData);
                // Dividing by the pixel count gives each channel's mean in the range 0 to 255.
                sr_R /= Data.CData.ListOfBitmaps[modelBitmap].OryginalBitmap.Height * Data.CData.ListOfBitmaps[modelBitmap].OryginalBitmap.Width;
                sr_G /= Data.CData.ListOfBitmaps[modelBitmap].OryginalBitmap.Height * Data.CData.ListOfBitmaps[modelBitmap].OryginalBitmap.Width;
                sr_B /= Data.CData.ListOfBitmaps[modelBitmap].OryginalBitmap.Height * Data.CData.ListOfBitmaps[modelBitmap].OryginalBitmap.Width;


                // The model is cut into tiles once and reused for every compared image; these
                // tiles are disposed only after the loop.
                List<Bitmap> listaModel = Data.CData.DivideBitmap(Data.CData.ListOfBitmaps[modelBitmap].OryginalBitmap, x, y);
                List<double> temp;
                // A row is added to wyniki only for non-model images, in list order, so row w
                // later maps to list index w, or w+1 once past the model.
                for (int w = 0; w < Data.CData.ListOfBitmaps.Count; w++)
                {
                    temp = new List<double>();
                    if (w != modelBitmap)//jezeli nie jest to bitmapa wzorcowa 
                    {

                        double wzorSR_R = 0, wzorSR_G = 0, wzorSR_B = 0;
                        pixelBitmapData = Data.CData.ListOfBitmaps[w].OryginalBitmap.LockBits(new Rectangle(0, 0, Data.CData.ListOfBitmaps[w].OryginalBitmap.Width, Data.CData.ListOfBitmaps[w].OryginalBitmap.Height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
                        unsafe
                        {
                            byte* scan = (byte*)pixelBitmapData.Scan0;

                            int height = Data.CData.ListOfBitmaps[w].OryginalBitmap.Height;
                            int width = Data.CData.ListOfBitmaps[w].OryginalBitmap.Width;

                            for (int r = 0; r < height; r++)//do srednich wartosci skladowych koloru
                            {
                                for (int c = 0; c < width; c++)
                                {
                                    wzorSR_R += scan[2];
                                    wzorSR_G += scan[1];
                                    wzorSR_B += scan[0];
                                    scan += 3;
                                }
                                scan += pixelBitmapData.Stride - width * 3;
                            }
                        }
                        Data.CData.ListOfBitmaps[w].OryginalBitmap.UnlockBits(pixelBitmapData);
                        wzorSR_R /= Data.CData.ListOfBitmaps[w].OryginalBitmap.Height * Data.CData.ListOfBitmaps[w].OryginalBitmap.Width;
                        wzorSR_G /= Data.CData.ListOfBitmaps[w].OryginalBitmap.Height * Data.CData.ListOfBitmaps[w].OryginalBitmap.Width;
                        wzorSR_B /= Data.CData.ListOfBitmaps[w].OryginalBitmap.Height * Data.CData.ListOfBitmaps[w].OryginalBitmap.Width;

                        List<Bitmap> listaWzor = Data.CData.DivideBitmap(Data.CData.ListOfBitmaps[w].OryginalBitmap, x, y);

                        double calkaDoWzoru = 0;

                        for (int i = 0; i < listaModel.Count; i++)
                        {
                            progressHandler.Invoke();
                            // The replacement is stored before the using block ends, so only the
                            // old tile is disposed and the resized one stays in the list until the
                            // later ForEach.
                            if (listaModel[i].Width != listaWzor[i].Width || listaModel[i].Height != listaWzor[i].Height)
                                using (Bitmap tile = listaWzor[i])
                                    listaWzor[i] = Data.CData.ResizeBitmap(tile, listaModel[i].Width, listaModel[i].Height);

                            double sp = 0;
                            BitmapData pixelModelData = listaModel[i].LockBits(new Rectangle(0, 0, listaModel[i].Width, listaModel[i].Height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
                            BitmapData pixelClientData = listaWzor[i].LockBits(new Rectangle(0, 0, listaWzor[i].Width, listaWzor[i].Height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
                            unsafe
                            {
                                byte* scanModel = (byte*)pixelModelData.Scan0;
                                byte* scanWzor = (byte*)pixelClientData.Scan0;
                                int height = listaModel[i].Height;
                                int width = listaModel[i].Width;
                                double KWM1;
                                for (int v = 0; v < height; v++)
                                {
                                    for (int h = 0; h < width; h++)
                                    {
                                        // Model pixel (10,20,30) against (13,20,26) gives 9+0+16 =
                                        // 25 as the numerator; with channel means of 100 for the
                                        // model and 50 for the other image, the denominator is
                                        // 15000, so KWM1 ≈ 0.00167.
                                        KWM1 = ((scanModel[2] - scanWzor[2]) * (scanModel[2] - scanWzor[2]) +
                                            (scanModel[1] - scanWzor[1]) * (scanModel[1] - scanWzor[1]) +
                                            (scanModel[0] - scanWzor[0]) * (scanModel[0] - scanWzor[0])) /
                                            ((sr_R * wzorSR_R) + (sr_G * wzorSR_G) + (sr_B * wzorSR_B));
                                        scanModel += 3;
                                        scanWzor += 3;
                                        sp += KWM1;
                                    }
                                    scanModel += pixelModelData.Stride - width * 3;
                                    scanWzor += pixelClientData.Stride - width * 3;
                                }

                            }
                            listaModel[i].UnlockBits(pixelModelData);
                            listaWzor[i].UnlockBits(pixelClientData);
                            // max holds the largest tile sum across all compared images, not per
                            // image, so normalization uses one shared scale.
                            calkaDoWzoru += sp * sp;
                            if (max < sp) max = sp;
                            temp.Add(sp);
                        }
                        calkaDoWzoru /= x * y;
                        // Example: tile sums 2 and 4 with x*y = 2 give (4+16)/2 = 10; for a 100x100
                        // image, the result is sqrt(10/10000) ≈ 0.032.
                        Data.CData.ListOfBitmaps[w].ResultNMSE = Math.Sqrt(calkaDoWzoru / (Data.CData.ListOfBitmaps[w].OryginalBitmap.Width * Data.CData.ListOfBitmaps[w].OryginalBitmap.Height));
                        wyniki.Add(temp);
                        // Each compared image's tiles are freed at the end of its own iteration,
                        // so only one image's tiles are held at a time.
                        listaWzor.ForEach(tile => tile.Dispose());
                        listaWzor.Clear();
                    }
                }
                // TreeList receives this same list object, so the in-place normalization below
                // also changes what Form1 sees.
                GUI.Form1.TreeList = wyniki;
                // If every tile value is 0, max is 0 and the values and totals stay 0.
                if (GUI.Form1.normalizatin && max > 0)
                {
                    // Tile values 2 and 4 for image A and 8 for image B, with max 8, become 0.25,
                    // 0.5 and 1; A then scores 0.0625 + 0.25 = 0.3125.
                    for (int i = 0; i < wyniki.Count; i++)
                        for (int j = 0; j < wyniki[i].Count; j++)
                            wyniki[i][j] /= max;

                    for (int w = 0; w < wyniki.Count; w++)
                    {
                        double sp = 0;
                        for (int c = 0; c < wyniki[w].Count; c++)
                        {
                            sp += wyniki[w][c] * wyniki[w][c];
                        }
                        // With the model at index 1, row 0 is bitmap 0 and row 1 is bitmap 2.
                        int index = w < modelBitmap ? w : w + 1;
                        // With normalization on, ResultNMSE is the sum of squared normalized tile
                        // values.
                        Data.CData.ListOfBitmaps[index].ResultNMSE = sp;
                    }
                }

                listaModel.ForEach(tile => tile.Dispose());
                listaModel.Clear();
            }
            else
                MessageBox.Show("Nie wybrano obrazka głównego");
            // Runs in both branches, after every tile bitmap has been disposed.
            GC.Collect();
        }
        /// <summary>
        /// Follows the same flow as NMSE, but each tile is scored from its 256-bin histograms
        /// instead of from its pixels, and the final score is divided by 256 rather than by the
        /// pixel count.
        /// </summary>
        public static void HNMSE(int x, int y)
        {
            modelBitmap = Data.CData.FindModelBitmap();
            List<List<double>> wyniki = new List<List<double>>();
            double max = -1;
            if (modelBitmap >= 0)
            {
                Data.CData.ListOfBitmaps[modelBitmap].ResultNMSE = -1;
                double sr_R = 0, sr_G = 0, sr_B = 0;

                // Indexed [bin, channel] with 256 bins; these means are average bin values over
                // the 256 bins, not mean intensities.
                double[,] tabHistModel = Data.CData.GetHistogram(Data.CData.ListOfBitmaps[modelBitmap].OryginalBitmap);
                for (int r = 0; r < 256; r++)//do srednich wartosci skladowych koloru
                {

                    sr_R += tabHistModel[r, 2];
                    sr_G += tabHistModel[r, 1];
                    sr_B += tabHistModel[r, 0];

                }
                sr_R /= 256.0;
                sr_G /= 256.0;
                sr_B /= 256.0;

                List<Bitmap> listaModel = Data.CData.DivideBitmap(Data.CData.ListOfBitmaps[modelBitmap].OryginalBitmap, x, y);
                List<double> temp;
                for (int w = 0; w < Data.CData.ListOfBitmaps.Count; w++)
                {
                    temp = new List<double>();
                    if (w != modelBitmap)//jezeli nie jest to bitmapa wzorcowa 
                    {

                        double wzorSR_R = 0, wzorSR_G = 0, wzorSR_B = 0;

                        double[,] tabHistClient = Data.CData.GetHistogram(Data.CData.ListOfBitmaps[w].OryginalBitmap);
                        for (int r = 0; r < 256; r++)//do srednich wartosci skladowych koloru
                        {

                            wzorSR_R += tabHistClient[r, 2];
                            wzorSR_G += tabHistClient[r, 1];
                            wzorSR_B += tabHistClient[r, 0];

                        }
                        wzorSR_R /= 256.0;
                        wzorSR_G /= 256.0;
                        wzorSR_B /= 256.0;


                        List<Bitmap> listaWzor = Data.CData.DivideBitmap(Data.CData.ListOfBitmaps[w].OryginalBitmap, x, y);

                        double calkaDoWzoru = 0;

                        for (int i = 0; i < listaModel.Count; i++)
                        {
                            progressHandler.Invoke();
                            // The resize comes before the histograms, so both histograms count the
                            // same number of pixels.
                            if (listaModel[i].Width != listaWzor[i].Width || listaModel[i].Height != listaWzor[i].Height)
                                using (Bitmap tile = listaWzor[i])
                                    listaWzor[i] = Data.CData.ResizeBitmap(tile, listaModel[i].Width, listaModel[i].Height);

                            double sp = 0;

                            // Built fresh for each tile pair; KWM1 sums the squared bin
                            // differences of the three channels, scaled by the whole-image
                            // histogram means.
                            double[,] model = Data.CData.GetHistogram(listaModel[i]);
                            double[,] klient = Data.CData.GetHistogram(listaWzor[i]);
                            double KWM1;
                            for (int h = 0; h < 256; h++)
                            {

                                KWM1 = ((model[h, 2] - klient[h, 2]) * (model[h, 2] - klient[h, 2]) +
                                    (model[h, 1] - klient[h, 1]) * (model[h, 1] - klient[h, 1]) +
                                    (model[h, 0] - klient[h, 0]) * (model[h, 0] - klient[h, 0])) /
                                    ((sr_R * wzorSR_R) + (sr_G * wzorSR_G) + (sr_B * wzorSR_B));
                                sp += KWM1;
                            }

                            calkaDoWzoru += sp * sp;
                            if (max < sp) max = sp;
                            temp.Add(sp);
                        }
                        calkaDoWzoru /= x * y;
                        // Tile sums 1 and 3 with x*y = 2 give (1+9)/2 = 5, and sqrt(5/256) ≈ 0.14.
                        Data.CData.ListOfBitmaps[w].ResultNMSE = Math.Sqrt(calkaDoWzoru / 256.0);
                        wyniki.Add(temp);
                        listaWzor.ForEach(tile => tile.Dispose());
                        listaWzor.Clear();
                    }
                }
                GUI.Form1.TreeList = wyniki;
                // Uses the same normalization and row-to-index mapping as NMSE, so with the flag
                // set ResultNMSE again becomes a sum of squares.
                if (GUI.Form1.normalizatin && max > 0)
                {
                    for (int i = 0; i < wyniki.Count; i++)
                        for (int j = 0; j < wyniki[i].Count; j++)
                            wyniki[i][j] /= max;

                    for (int w = 0; w < wyniki.Count; w++)
                    {
                        double sp = 0;
                        for (int c = 0; c < wyniki[w].Count; c++)
                        {
                            sp += wyniki[w][c] * wyniki[w][c];
                        }
                        int index = w < modelBitmap ? w : w + 1;
                        Data.CData.ListOfBitmaps[index].ResultNMSE = sp;
                    }
                }

                listaModel.ForEach(tile => tile.Dispose());
                listaModel.Clear();
            }
            else
                MessageBox.Show("Nie wybrano obrazka głównego");
            GC.Collect();
        }
    }
}
