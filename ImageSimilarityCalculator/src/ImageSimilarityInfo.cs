/*
 * Scores how alike two ColorMap profiles are on a 0 to 100 scale. It compares each RGB percentage
 * and each hue, saturation and brightness bucket as a min/max ratio. The bucket ratios are
 * averaged per channel, and the seven channel scores are then averaged into similarity.
 */
namespace ImageSimilarityCalculator
{
    public class ImageSimilarityInfo
    {
        ColorMap cm1;
        ColorMap cm2;

        public double similarity;
        public double r;
        public double g;
        public double b;
        public double m;
        public double h;
        public double s;
        public double v;

        public double[] hList;
        public double[] sList;
        public double[] vList;

        public int hsvStep = 0;

        /// <summary>
        /// Each ratio divides the smaller value by the larger and scales to 100, and both values
        /// being zero counts as 100. For example, 20 against 40 gives 50 in either order, and 0
        /// against 30 gives 0.
        /// </summary>
        public ImageSimilarityInfo(ColorMap cm1, ColorMap cm2)
        {
            this.cm1 = cm1;
            this.cm2 = cm2;

            this.r = (cm1.r < cm2.r) ? cm1.r * 100.0 / cm2.r : (cm1.r == 0.0 ? 100.0 : cm2.r * 100.0 / cm1.r);
            this.g = (cm1.g < cm2.g) ? cm1.g * 100.0 / cm2.g : (cm1.g == 0.0 ? 100.0 : cm2.g * 100.0 / cm1.g);
            this.b = (cm1.b < cm2.b) ? cm1.b * 100.0 / cm2.b : (cm1.b == 0.0 ? 100.0 : cm2.b * 100.0 / cm1.b);
            this.m = (cm1.m < cm2.m) ? cm1.m * 100.0 / cm2.m : (cm1.m == 0.0 ? 100.0 : cm2.m * 100.0 / cm1.m);

            // When the bucket counts differ, h, s and v stay 0 and the lists stay null, yet
            // similarity still divides by 7.
            if (this.cm1.hsvStep == this.cm2.hsvStep)
            {
                this.hsvStep = this.cm1.hsvStep;

                this.hList = new double[this.cm1.hsvStep];
                this.sList = new double[this.cm1.hsvStep];
                this.vList = new double[this.cm1.hsvStep];

                for (int i = 0; i < this.hsvStep; ++i)
                {
                    // A bucket that is empty in both images scores 100, which raises the average.
                    this.hList[i] = (this.cm1.h[i] < this.cm2.h[i]) ? this.cm1.h[i] * 100.0 / this.cm2.h[i] : (this.cm1.h[i] == 0.0 ? 100.0 : this.cm2.h[i] * 100.0 / this.cm1.h[i]);
                    this.sList[i] = (this.cm1.s[i] < this.cm2.s[i]) ? this.cm1.s[i] * 100.0 / this.cm2.s[i] : (this.cm1.s[i] == 0.0 ? 100.0 : this.cm2.s[i] * 100.0 / this.cm1.s[i]);
                    this.vList[i] = (this.cm1.v[i] < this.cm2.v[i]) ? this.cm1.v[i] * 100.0 / this.cm2.v[i] : (this.cm1.v[i] == 0.0 ? 100.0 : this.cm2.v[i] * 100.0 / this.cm1.v[i]);
                }

                double H = 0.0;
                double S = 0.0;
                double V = 0.0;

                for (int i = 0; i < this.hsvStep; ++i)
                {
                    H += this.hList[i];
                    S += this.sList[i];
                    V += this.vList[i];
                }

                // Each channel score is the unweighted mean of the bucket ratios, however many
                // pixels each bucket holds.
                this.h = H / this.hsvStep;
                this.s = S / this.hsvStep;
                this.v = V / this.hsvStep;
            }

            // All seven scores carry equal weight in the result.
            this.similarity = (this.r + this.g + this.b + this.m + this.h + this.s + this.v) / 7.0;
        }
    }
}
