using ImageCompear.Bitmaps;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace ImageCompear.Data
{
    /// <summary>
    /// Shared static state for the whole program, with no locking, so it is meant to be used from
    /// the UI thread.
    /// </summary>
    class CData
    {
        #region Member Method

        /// <summary>
        /// Function for finding the model bitmaps index.
        /// </summary>
        /// <returns>Returns -1 if no bitmap was selected as the model or returns the index of the first bitmap that was selected as the model.</returns>
        public static int FindModelBitmap()
        {
            // Stays -1 when the list is empty or no image is marked as the model.
            int m_ModelIndex = -1;

            for (int i = 0; i < ListOfBitmaps.Count; i++)
            {
                if (ListOfBitmaps[i].ModelBitmap)
                {
                    m_ModelIndex = i;
                    break; //if the first result was found, stop the loop.
                }
            }

            return m_ModelIndex;
        }

        /// <summary>
        /// Function for resizing the bitmaps.
        /// </summary>
        /// <param name="image">The bitmap that should chance its size</param>
        /// <param name="width">The new width.</param>
        /// <param name="height">The new height.</param>
        /// <returns>Returns the new resized bitmap.</returns>
        public static Bitmap ResizeBitmap(Bitmap image, int width, int height)
        {
            // The caller owns the returned bitmap; the source is left untouched and still needs
            // disposing separately.
            var newImage = new Bitmap(width, height);
            using (var g = Graphics.FromImage(newImage))
                g.DrawImage(image, 0, 0, width, height);

            return newImage;
        }

        /// <summary>
        /// Function for dividing an bitmap into more subbitmaps of the same size.
        /// </summary>
        /// <param name="source">The source bitmap.</param>
        /// <param name="x">The amount of new bitmaps in width.</param>
        /// <param name="y">The amount of new bitmaps in height</param>
        /// <returns>Returns all the new created bitmaps in a list.</returns>
        public static List<Bitmap> DivideBitmap(Bitmap source, int x, int y)
        {
            var results = new List<Bitmap>();
            for (int j = 0; j < y; j++)
            {
                for (int i = 0; i < x; i++)
                {
                    // Integer division, e.g. width 103 split into 4 gives tiles 25 pixels wide,
                    // covering only 100 pixels.
                    int width = source.Width / x; //calculate the width of the new bitmap
                    int height = source.Height / y; //calculate the height of the new bitmap

                    // When the source is smaller than the tile count, a size of 1 is used, and
                    // later offsets then stay at 0, giving repeated one-pixel tiles.
                    if (width == 0) width = 1;
                    if (height == 0) height = 1; //check if both are not zero.

                    // Every tile uses the rounded-down size, so leftover pixels on the right and
                    // bottom edges are never part of any tile.
                    Bitmap sub = source.Clone(new Rectangle(i * (source.Width / x), j * (source.Height / y), width, height), source.PixelFormat);
                    results.Add(sub);
                }
            }

            return results;
        }

        public static unsafe double[,] GetHistogram(Bitmap image)
        {
            // Rows are the byte values 0 to 255 and columns the three channels; each cell holds a
            // raw pixel count, not a fraction.
            double[,] profile = new double [256,3];

            System.Drawing.Imaging.BitmapData bitmapData = image.LockBits(new Rectangle(0, 0, image.Width, image.Height), System.Drawing.Imaging.ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            byte* pPixel = (byte*)bitmapData.Scan0;
            int nHeight = image.Height;
            int nWidth = image.Width;


            for (int y = 0; y < nHeight; ++y)
            {
                for (int x = 0; x < nWidth; ++x)
                {
                    // LockBits asks for Format24bppRgb, so each pixel is three bytes stored blue,
                    // green, red; column 2 counts red, 1 green and 0 blue.
                    ++profile[*(pPixel + 2), 2];
                    ++profile[*(pPixel + 1), 1];
                    ++profile[*(pPixel + 0), 0];
                    pPixel += 3;
                }
                // Stride is the row length rounded up to four bytes, e.g. width 5 gives 15 data
                // bytes and a stride of 16, so one padding byte is skipped here.
                pPixel += bitmapData.Stride - nWidth * 3; //skip the padding at the end of each row
            }

            image.UnlockBits(bitmapData);

            return profile;
        }

        private static int CompareMAX(CBitmap A,CBitmap B)
        {
            // NaN fails all three comparisons and falls through to 0, so a NaN result counts as
            // equal to everything.
            if (A.ResultMAX > B.ResultMAX) return 1;
            else if (A.ResultMAX == B.ResultMAX) return 0;
            else if (A.ResultMAX < B.ResultMAX) return -1;
            else return 0;
        }

        private static int CompareSAD(CBitmap A, CBitmap B)
        {
            if (A.ResultSAD > B.ResultSAD) return 1;
            else if (A.ResultSAD == B.ResultSAD) return 0;
            else if (A.ResultSAD < B.ResultSAD) return -1;
            else return 0;
        }

        private static int CompareMSE(CBitmap A, CBitmap B)
        {
            if (A.ResultMSE > B.ResultMSE) return 1;
            else if (A.ResultMSE == B.ResultMSE) return 0;
            else if (A.ResultMSE < B.ResultMSE) return -1;
            else return 0;
        }

        private static int CompareNMSE(CBitmap A, CBitmap B)
        {
            if (A.ResultNMSE > B.ResultNMSE) return 1;
            else if (A.ResultNMSE == B.ResultNMSE) return 0;
            else if (A.ResultNMSE < B.ResultNMSE) return -1;
            else return 0;
        }

        private static int CompareMSELum(CBitmap A, CBitmap B)
        {
            if (A.ResultMSELum > B.ResultMSELum) return 1;
            else if (A.ResultMSELum == B.ResultMSELum) return 0;
            else if (A.ResultMSELum < B.ResultMSELum) return -1;
            else return 0;
        }

        public static void SortData(int i)
        {
            Comparison<CBitmap> comparer = null;

            // Each measure takes two neighbouring option indexes and both sort ascending by that
            // result. Any other index leaves the comparer null, which sorts with the default
            // comparer.
            if (i == 0 || i == 1) comparer = CompareMAX;
            else if (i == 2 || i == 3) comparer = CompareSAD;
            else if (i == 4 || i == 5) comparer = CompareMSE;
            else if (i == 6 || i == 7) comparer = CompareNMSE;
            else if (i == 8 || i == 9) comparer = CompareMSELum;

            // List.Sort is not stable, so images with equal results may change their relative
            // order.
            ListOfBitmaps.Sort(comparer);
        }

        #endregion

        #region Proberty

        /// <summary>
        /// Property for Bitmaps.
        /// </summary>
        private static List<CBitmap> listOfBitmaps = new List<CBitmap>();

        /// <summary>
        /// Property for selected Bitmaps.
        /// </summary>
        private static int lastSelectedItem = -1;

        
        #endregion

        #region Accssesor and Mutators

        public static List<CBitmap> ListOfBitmaps { get => listOfBitmaps; set => listOfBitmaps = value; }
        /// <summary>
        /// -1 means no selection.
        /// </summary>
        public static int LastSelectedItem { get => lastSelectedItem; set => lastSelectedItem = value; }
        #endregion
    }
}
