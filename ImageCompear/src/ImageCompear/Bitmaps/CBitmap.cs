/*
 * Holds one loaded image and its per-image comparison results: a name and a path, a flag that
 * marks it as the model image, the GDI+ bitmap, two integer arrays and one double per metric.
 * Every property is a plain get/set over its field with no checks, so callers may leave the bitmap
 * or the arrays null.
 */
using System.Drawing;

namespace ImageCompear.Bitmaps
{
    class CBitmap
    {
        private string nameBitmap = "";
        private string pathBitmap = "";
        private bool modelBitmap = false;
        private Bitmap oryginalBitmap;
        private int[,] arrayBitmap;
        private int[,] histogram;

        private double resultMAX;
        private double resultSAD;
        private double resultMSE;
        /// <summary>
        /// Written by both NMSE routines: -1 on the model image, and on every other image either
        /// the square-root score or, with normalization on, a sum of squared normalized tile
        /// values.
        /// </summary>
        private double resultNMSE;
        private double resultMSELum;




        public string NameBitmap
        {
            get { return nameBitmap; }
            set { nameBitmap = value; }
        }
        public string PathBitmap
        {
            get { return pathBitmap; }
            set { pathBitmap = value; }
        }
        public bool ModelBitmap
        {
            get { return modelBitmap; }
            set { modelBitmap = value; }
        }
        public Bitmap OryginalBitmap
        {
            get { return oryginalBitmap; }
            set { oryginalBitmap = value; }
        }
        public int[,] ArrayBitmap
        {
            get { return arrayBitmap; }
            set { arrayBitmap = value; }
        }
        public int[,] Histogram
        {
            get { return histogram; }
            set { histogram = value; }
        }
        public double ResultMAX
        {
            get { return resultMAX; }
            set { resultMAX = value; }
        }
        public double ResultSAD
        {
            get { return resultSAD; }
            set { resultSAD = value; }
        }
        public double ResultMSE
        {
            get { return resultMSE; }
            set { resultMSE = value; }
        }
        public double ResultNMSE
        {
            get { return resultNMSE; }
            set { resultNMSE = value; }
        }
        public double ResultMSELum
        {
            get { return resultMSELum; }
            set { resultMSELum = value; }
        }
    }
}
