using ImageCompear.Bitmaps;
using ImageCompear.Data;
using ImageCompear.GUI;
using System;
using System.Drawing;
using System.Linq;
using Xunit;

namespace ImageCompear.Tests
{
    public class ComparisonTests
    {
        // Each pair of Form1.methods, in the order of CData.SortData, writes one of these results.
        static readonly Func<CBitmap, double>[] results = { b => b.ResultMAX, b => b.ResultSAD, b => b.ResultMSE, b => b.ResultNMSE, b => b.ResultMSELum };

        static readonly Color model = Color.FromArgb(100, 60, 20);

        // A 10x10 model and an image whose every pixel is 10 redder, cut 2x2: tiles of 5x5 = 25
        // pixels, 15 bytes a row in a stride of 16. For MAX the image's last pixel is 40 redder, as
        // a uniform difference gives the same maximum however the rows are walked. Histogram
        // tiles: the model has 25 at red 100, the image 25 at red 110, both 25 at green 60 and
        // blue 20.
        [Theory]
        [InlineData(0, 140, 21.794494717703369)]   // MAX: tile maxima 10, 10, 10 and 40 at the tile's last pixel, sqrt((3 * 10^2 + 40^2) / 4)
        [InlineData(1, 110, 25.0)]                 // HMAX: tile max |25 - 0| = 25, sqrt(4 * 25^2 / 4)
        [InlineData(2, 110, 25.0)]                 // SAD: tile 25 * 10 = 250, sqrt(4 * 250^2 / 4 / (10 * 10))
        [InlineData(3, 110, 3.125)]                // HSAD: tile 25 + 25 = 50, sqrt(4 * 50^2 / 4 / 256)
        [InlineData(4, 110, 250.0)]                // MSE: tile 25 * 10^2 = 2500, sqrt(4 * 2500^2 / 4 / 100)
        [InlineData(5, 110, 78.125)]               // HMSE: tile 25^2 + 25^2 = 1250, sqrt(4 * 1250^2 / 4 / 256)
        [InlineData(6, 110, 1.0 / 60)]             // NMSE: means 100*110 + 60*60 + 20*20 = 15000, tile 25 * 100 / 15000 = 1/6, / 10
        [InlineData(7, 110, 512.0 / 3)]            // HNMSE: bin means 100/256 each, tile 1250 / (3 * (100/256)^2) = 2730.67, / 16
        [InlineData(8, 110, 2.5670811648856e-05)]  // MSELum: L = 67.4 and 70.39, f(L) = L / (L + 12.6 L^0.63) = 0.2737343 and 0.2769387, tile 25 * 0.0032044^2, / 10
        [InlineData(9, 110, 0.0023468481591939)]   // HMSELum: bins 100 and 110 give f(0.299 * 25) = 0.1431441 against f(0.001) = 0.0061230, tile 2 * 0.1370211^2, / 16
        public void EachMethodScoresAnImageRedderBy10(int method, int lastRed, double expected)
        {
            Bitmap image = TestImages.Fill(10, 10, Color.FromArgb(110, 60, 20));
            image.SetPixel(9, 9, Color.FromArgb(lastRed, 60, 20));
            TestImages.Load(0, TestImages.Fill(10, 10, model), image);
            Form1.normalizatin = false;

            Form1.methods[method](2, 2);

            Assert.Equal(-1, results[method / 2](CData.ListOfBitmaps[0]));
            Assert.Equal(expected, results[method / 2](CData.ListOfBitmaps[1]), 9);
            Assert.Equal(4, Form1.TreeList.Single().Count);
        }

        [Fact]
        public void SADDividesByThePixelCountOfANonSquareImage()
        {
            TestImages.Load(0, TestImages.Fill(10, 5, model), TestImages.Fill(10, 5, Color.FromArgb(110, 60, 20)));
            Form1.normalizatin = false;

            Form1.methods[2](2, 1);

            // Two 5x5 tiles of 25 * 10 = 250: sqrt(2 * 250^2 / 2 / (10 * 5)).
            Assert.Equal(Math.Sqrt(1250), CData.ListOfBitmaps[1].ResultSAD, 9);
        }

        // The model between a near image and a far one whose every tile is the largest, so the
        // far image's normalized tiles are all 1 and its total is x * y = 4.
        [Theory]
        [InlineData(0), InlineData(1), InlineData(2), InlineData(3), InlineData(4)]
        [InlineData(5), InlineData(6), InlineData(7), InlineData(8), InlineData(9)]
        public void NormalizationStoresEachTotalOnItsOwnImageInTheMethodsResult(int method)
        {
            TestImages.Load(1, TestImages.Fill(10, 10, Color.FromArgb(110, 60, 20)), TestImages.Fill(10, 10, model), TestImages.Fill(10, 10, Color.FromArgb(110, 110, 20)));
            Form1.normalizatin = true;

            Form1.methods[method](2, 2);

            var result = results[method / 2];
            Assert.Equal(Form1.TreeList[0].Sum(v => v * v), result(CData.ListOfBitmaps[0]), 12);
            Assert.True(result(CData.ListOfBitmaps[0]) < 4);
            Assert.Equal(-1, result(CData.ListOfBitmaps[1]));
            Assert.Equal(4, result(CData.ListOfBitmaps[2]), 12);
        }

        [Fact]
        public void FindModelBitmapGivesMinusOneWithoutAModelElseTheFirstMarked()
        {
            TestImages.Load(-1, TestImages.Fill(1, 1, model), TestImages.Fill(1, 1, model), TestImages.Fill(1, 1, model));
            Assert.Equal(-1, CData.FindModelBitmap());

            CData.ListOfBitmaps[1].ModelBitmap = true;
            CData.ListOfBitmaps[2].ModelBitmap = true;
            Assert.Equal(1, CData.FindModelBitmap());
        }

        [Fact]
        public void DivideBitmapCutsRoundedDownTilesOfAtLeastOnePixel()
        {
            var tiles = CData.DivideBitmap(TestImages.Fill(10, 9, model), 3, 2);
            Assert.Equal(6, tiles.Count);
            Assert.All(tiles, tile => Assert.Equal(new Size(3, 4), tile.Size));

            tiles = CData.DivideBitmap(TestImages.Fill(2, 2, model), 3, 1);
            Assert.Equal(3, tiles.Count);
            Assert.All(tiles, tile => Assert.Equal(new Size(1, 2), tile.Size));
        }

        [Fact]
        public void GetHistogramCountsEachChannelOverPaddedRows()
        {
            Bitmap bitmap = TestImages.Fill(5, 3, model);
            bitmap.SetPixel(4, 2, Color.FromArgb(1, 2, 3));

            double[,] histogram = CData.GetHistogram(bitmap);

            Assert.Equal(new double[] { 14, 1, 14, 1, 14, 1 }, new[] { histogram[100, 2], histogram[1, 2], histogram[60, 1], histogram[2, 1], histogram[20, 0], histogram[3, 0] });
            Assert.Equal(45, histogram.Cast<double>().Sum());
        }

        [Fact]
        public void SortDataSortsAscendingByTheChosenMeasure()
        {
            TestImages.Load(-1, TestImages.Fill(1, 1, model), TestImages.Fill(1, 1, model), TestImages.Fill(1, 1, model));
            double[] sad = { 3, -1, 2 }, mse = { 1, 3, 2 };
            for (int i = 0; i < 3; i++)
            {
                CData.ListOfBitmaps[i].ResultSAD = sad[i];
                CData.ListOfBitmaps[i].ResultMSE = mse[i];
            }

            CData.SortData(3);
            Assert.Equal(new double[] { -1, 2, 3 }, CData.ListOfBitmaps.Select(b => b.ResultSAD));

            CData.SortData(4);
            Assert.Equal(new double[] { 1, 2, 3 }, CData.ListOfBitmaps.Select(b => b.ResultMSE));
        }
    }
}
