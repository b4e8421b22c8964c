/*
 * Command-line example that builds a colour map from each of two image arguments, compares the two
 * maps, and prints the overall similarity and then the r, g, b, m, h, s and v scores, each to two
 * decimals.
 */
using System;

namespace ImageSimilarityCalculator.Example
{
    static class Program
    {
        static void Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.WriteLine("usage: ImageSimilarityCalculator.Example.exe IMAGE1 IMAGE2");
                return;
            }
            ColorMap map1 = ColorMap.Create(args[0]);
            ColorMap map2 = ColorMap.Create(args[1]);
            var info = new ImageSimilarityInfo(map1, map2);
            Console.WriteLine("similarity {0:F2}", info.similarity);
            Console.WriteLine("r {0:F2}  g {1:F2}  b {2:F2}  m {3:F2}  h {4:F2}  s {5:F2}  v {6:F2}", info.r, info.g, info.b, info.m, info.h, info.s, info.v);
        }
    }
}
