/*
 * Scores every loaded bitmap against the one CData marks as the model, tile by tile. SAD sums
 * per-pixel colour differences, and HSAD sums differences between per-tile histograms from
 * CData.GetHistogram. Both split the model and each other bitmap with CData.DivideBitmap using the
 * same x and y, resize any tile whose size differs from the model's matching tile, and keep one
 * score per tile in a list per compared image. Each image's score goes into its ResultSAD, the
 * model's is set to -1, and the per-tile lists go to Form1.TreeList. When Form1.normalizatin is
 * set, tile scores are divided by the largest tile score and ResultSAD is recomputed from them.
 */
using ImageCompear.Data;
using ImageCompear.GUI;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace ImageCompear.SAD
{
    class CSAD
    {
        /// <summary>
        /// Counts compared tiles, one per model tile per non-model image; nothing here resets it,
        /// so it keeps growing across calls.
        /// </summary>
        public static int Progress = 0;
        /// <summary>
        /// Index of the model bitmap for the current run; normalization uses it to map TreeList
        /// rows back to ListOfBitmaps positions.
        /// </summary>
        private static int modelBitmap;

        

        public delegate void dProgress();
        /// <summary>
        /// Starts with increaseProgress, so each invocation bumps Progress first, then calls
        /// handlers added through EProgres in the order they subscribed.
        /// </summary>
        private static dProgress progressHandler = new dProgress(increaseProgress);

        /// <summary>
        /// The custom accessors add subscribers to the same multicast delegate that already holds
        /// increaseProgress.
        /// </summary>
        public static event dProgress EProgres
        {
            add { progressHandler += value; }
            remove { progressHandler -= value; }
        }

        private static void increaseProgress()
        {
            Progress++;
        }
        /// <summary>
        /// A tile scores the sum of its red, green and blue absolute differences over every pixel.
        /// For example, a one-pixel tile with model bytes (B,G,R) = (30,20,10) against (25,20,13)
        /// scores 5+0+3 = 8. ResultSAD is the square root of the summed squared tile scores divided
        /// by x*y and by the pixel count.
        /// </summary>
        public static unsafe void SAD(int x, int y)
        {
            modelBitmap = CData.FindModelBitmap();
            List<double> tempList;
            List<List<double>> TreeList = new List<List<double>>();

            double max = -1;

            if (modelBitmap >= 0)
            {
                // The model is skipped in the loop below, so -1 marks it as the reference rather
                // than a score.
                CData.ListOfBitmaps[modelBitmap].ResultSAD = -1;
                List<Bitmap> modelImages = CData.DivideBitmap(CData.ListOfBitmaps[modelBitmap].OryginalBitmap, x, y);

                for (int q = 0; q < CData.ListOfBitmaps.Count; q++)
                {
                    tempList = new List<double>();
                    if (q != modelBitmap)
                    {
                        List<Bitmap> imageN = CData.DivideBitmap(CData.ListOfBitmaps[q].OryginalBitmap, x, y);

                        double SUM = 0;
                        for (int p = 0; p < modelImages.Count; p++)
                        {
                            progressHandler();
                            // Tiles are compared pixel by pixel, so a mismatched tile is scaled to
                            // the model tile's size. The using block disposes the old tile only
                            // after ResizeBitmap has returned the new one.
                            if (!(modelImages[p].Width == imageN[p].Width && modelImages[p].Height == imageN[p].Height))
                                using (Bitmap tile = imageN[p])
                                    imageN[p] = CData.ResizeBitmap(tile, modelImages[p].Width, modelImages[p].Height);

                            double suma = 0.0;
                            // Locking as Format24bppRgb gives three bytes per pixel in blue,
                            // green, red order, which the +0/+1/+2 offsets rely on. Both tiles now
                            // share one size, so the model's width and height serve both.
                            BitmapData data1 = modelImages[p].LockBits(new Rectangle(0, 0, modelImages[p].Width, modelImages[p].Height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);

                            BitmapData data2 = imageN[p].LockBits(new Rectangle(0, 0, imageN[p].Width, imageN[p].Height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);

                            byte* wsk1 = (byte*)data1.Scan0;
                            byte* wsk2 = (byte*)data2.Scan0;
                            int wysokosc = modelImages[p].Height;
                            int szerokosc = modelImages[p].Width;
                            for (int i = 0; i < wysokosc; i++)
                            {

                                for (int j = 0; j < szerokosc; j++)
                                {
                                    double result = Math.Abs(*(wsk1 + 2) - *(wsk2 + 2)) +
                                        Math.Abs(*(wsk1 + 1) - *(wsk2 + 1)) + Math.Abs(*(wsk1 + 0) - *(wsk2 + 0));
                                    wsk1 += 3;
                                    wsk2 += 3;
                                    suma += result;
                                }
                                // Rows are padded to Stride bytes, so after 3*width bytes the
                                // pointers skip the padding; width 5 gives 15 bytes, and a stride
                                // of 16 skips 1.
                                wsk1 += data1.Stride - szerokosc * 3;
                                wsk2 += data2.Stride - szerokosc * 3;
                            }

                            // Releases the locks taken above; the Scan0 pointers are not valid
                            // after this.
                            modelImages[p].UnlockBits(data1);
                            imageN[p].UnlockBits(data2);

                            // Squaring makes large tile differences dominate the image score. max
                            // spans every tile of every compared image and feeds normalization.
                            SUM += suma * suma;
                            if (max < suma)
                                max = suma;
                            // tempList holds this image's tile scores in DivideBitmap's order.
                            tempList.Add(suma);
                        }
                        SUM /= x * y;

                        // The divisor is the image's pixel count; the square root then turns the
                        // mean square into an RMS-like score.
                        CData.ListOfBitmaps[q].ResultSAD = Math.Sqrt(SUM / (CData.ListOfBitmaps[q].OryginalBitmap.Width * CData.ListOfBitmaps[q].OryginalBitmap.Height));
                        TreeList.Add(tempList);
                        // Only this image's tiles are released here; the model tiles are reused
                        // for the next image and disposed after the loop.
                        imageN.ForEach(tile => tile.Dispose());
                        imageN.Clear();
                    }
                }
                // Form1 receives the same list object, so the normalization below also changes
                // what Form1.TreeList holds.
                Form1.TreeList = TreeList;
                // If max is 0, or still -1 because nothing was compared, division is skipped and
                // ResultSAD keeps the unnormalized value.
                if (Form1.normalizatin && max > 0)
                {
                    for (int q = 0; q < TreeList.Count; q++)
                    {
                        for (int p = 0; p < TreeList[q].Count; p++)
                        {
                            // max is the largest single tile score across every compared image, so
                            // after division every tile lies in 0..1.
                            TreeList[q][p] /= max;
                        }
                    }
                    // Normalized ResultSAD is the plain sum of squared normalized tile scores,
                    // with no root or division, so it is on a different scale from the
                    // unnormalized score. For example, tiles 8 and 4 with max 8 give 1 + 0.25 =
                    // 1.25.
                    for (int q = 0; q < TreeList.Count; q++)
                    {
                        double SUM = 0;
                        for (int p = 0; p < TreeList[q].Count; p++)
                        {

                            SUM += (TreeList[q][p] * TreeList[q][p]);

                        }
                        // TreeList has no entry for the model, so from the model's index onward q
                        // refers to the next bitmap.
                        int index = q < modelBitmap ? q : q + 1;
                        CData.ListOfBitmaps[index].ResultSAD = SUM;
                    }
                }
                // Model tiles are disposed only after every image has been compared against them.
                modelImages.ForEach(tile => tile.Dispose());
                modelImages.Clear();
            }
            else
                MessageBox.Show("Nie wybrano obrazka głównego");
            GC.Collect();
        }

        /// <summary>
        /// Follows the same flow as SAD, but each tile is reduced to a histogram indexed [bin,
        /// channel]. A tile scores the sum over 256 bins of the absolute differences in channels 0,
        /// 1 and 2. ResultSAD divides the summed squared tile scores by x*y and then by 256 instead
        /// of by the pixel count.
        /// </summary>
        public static void HSAD(int x, int y)
        {
            modelBitmap = CData.FindModelBitmap();
            List<double> tempList;
            List<List<double>> TreeList = new List<List<double>>();

            double max = -1;

            if (modelBitmap >= 0)
            {
                CData.ListOfBitmaps[modelBitmap].ResultSAD = -1;
                List<Bitmap> modelImages = CData.DivideBitmap(CData.ListOfBitmaps[modelBitmap].OryginalBitmap, x, y);

                for (int q = 0; q < CData.ListOfBitmaps.Count; q++)
                {
                    tempList = new List<double>();
                    if (q != modelBitmap)
                    {
                        List<Bitmap> imageN = CData.DivideBitmap(CData.ListOfBitmaps[q].OryginalBitmap, x, y);

                        double SUM = 0;
                        for (int p = 0; p < modelImages.Count; p++)
                        {
                            progressHandler();
                            if (!(modelImages[p].Width == imageN[p].Width && modelImages[p].Height == imageN[p].Height))
                                using (Bitmap tile = imageN[p])
                                    imageN[p] = CData.ResizeBitmap(tile, modelImages[p].Width, modelImages[p].Height);

                            double[,] histogram1 = CData.GetHistogram(modelImages[p]);
                            double[,] histogram2 = CData.GetHistogram(imageN[p]);

                            double suma = 0.0;

                            // Each histogram is read as 256 rows; for example, bin values (3,1,0)
                            // against (1,1,2) add 2+0+2 = 4 to suma.
                            for (int i = 0; i < 256; i++)
                            {
                                double result = Math.Abs(histogram1[i, 2] - histogram2[i, 2]) +
                                        Math.Abs(histogram1[i, 1] - histogram2[i, 1]) + Math.Abs(histogram1[i, 0] - histogram2[i, 0]);
                                suma += result;

                            }
                            SUM += suma * suma;
                            if (max < suma)
                                max = suma;
                            tempList.Add(suma);
                        }
                        SUM /= x * y;
                        CData.ListOfBitmaps[q].ResultSAD = Math.Sqrt(SUM / 256);
                        TreeList.Add(tempList);
                        imageN.ForEach(tile => tile.Dispose());
                        imageN.Clear();
                    }
                }
                Form1.TreeList = TreeList;
                if (Form1.normalizatin && max > 0)
                {
                    // Normalization and the row-to-index mapping match SAD: each tile score is
                    // divided by the overall max, and ResultSAD becomes the sum of squares, with
                    // rows from the model's index onward shifted by one.
                    for (int q = 0; q < TreeList.Count; q++)
                    {
                        for (int p = 0; p < TreeList[q].Count; p++)
                        {
                            TreeList[q][p] /= max;
                        }
                    }
                    for (int q = 0; q < TreeList.Count; q++)
                    {
                        double SUM = 0;
                        for (int p = 0; p < TreeList[q].Count; p++)
                        {

                            SUM += (TreeList[q][p] * TreeList[q][p]);

                        }
                        int index = q < modelBitmap ? q : q + 1;
                        CData.ListOfBitmaps[index].ResultSAD = SUM;
                    }
                }
                modelImages.ForEach(tile => tile.Dispose());
                modelImages.Clear();
            }
            else
                MessageBox.Show("Nie wybrano obrazka głównego");
            GC.Collect();
        }
    }

   



    


}
