using System;
using ProLib;
using Xunit;

namespace ProLib.Tests
{
    // Sort: in place, ascending, over the inclusive range [lo, hi]; the other arrays move along.
    public class SortTests
    {
        // At equal values a non-detect (0) comes before a detect (1): the censored-data code
        // reads the non-detects of one detection limit first.
        [Fact]
        public void Dualsort_puts_a_nondetect_before_a_detect_at_equal_values()
        {
            double[] v = { 5, 2, 5, 1, 2 };
            double[] f = { 1, 1, 0, 0, 0 };
            Sort.dualsort(0, 4, v, f);
            Assert.Equal(new double[] { 1, 2, 2, 5, 5 }, v);
            Assert.Equal(new double[] { 0, 0, 1, 0, 1 }, f);
        }

        // Sorting by (value, flag) with the indices, then back by the indices, restores the input.
        [Fact]
        public void Index_sort_restores_the_input_order()
        {
            double[] v = { 3, 1, 2, 1 };
            double[] f = { 1, 1, 0, 0 };
            int[] idx = { 0, 1, 2, 3 };
            Sort.DataDetectIndexSort(0, 3, v, f, idx);
            Assert.Equal(new double[] { 1, 1, 2, 3 }, v);
            Assert.Equal(new double[] { 0, 1, 0, 1 }, f);
            Assert.Equal(new[] { 3, 1, 2, 0 }, idx);
            Sort.IndexSort(0, 3, v, f, idx);
            Assert.Equal(new double[] { 3, 1, 2, 1 }, v);
            Assert.Equal(new double[] { 1, 1, 0, 0 }, f);

            double[] p = { 0.1, 0.2, 0.3, 0.4 }, q = { -1, -2, -3, -4 };
            int[] idx2 = { 2, 0, 3, 1 };
            double[] d2 = { 30, 10, 40, 20 };
            Sort.Index_ROS_Percentile_Quantile_Sort(0, 3, idx2, d2, p, q);
            Assert.Equal(new double[] { 10, 20, 30, 40 }, d2);
            Assert.Equal(new[] { 0.2, 0.4, 0.1, 0.3 }, p);
        }

        // Only [lo, hi] moves; ties on the key keep their input order.
        [Fact]
        public void Sorts_touch_only_the_range_and_are_stable()
        {
            double[] v = { 9, 3, 1, 2, 0 };
            Sort.bobsort(v, 1, 3);
            Assert.Equal(new double[] { 9, 1, 2, 3, 0 }, v);

            double[] x = { 2, 1, 2, 1 };
            double[] other = { 10, 20, 30, 40 };
            Sort.DualSortDataOnly(0, 3, x, other);
            Assert.Equal(new double[] { 20, 40, 10, 30 }, other);

            double[] ev = { 3, 1, 2 };
            double[] val = { 30, 10, 20 };
            string[] obs = { "1", "2", "3" };
            string[] grp = { "c", "a", "b" };
            Sort.DataObsStrGroupSort(0, 2, val, obs, grp);
            Assert.Equal(new[] { "2", "3", "1" }, obs);
            Assert.Equal(new[] { "a", "b", "c" }, grp);
            Sort.DataDetectObservation(0, 2, ev, val, obs);
            Assert.Equal(new double[] { 1, 2, 3 }, ev);
        }

        // The signs ride along with the absolute differences (signed-rank test).
        [Fact]
        public void JennieSort_moves_the_signs_with_the_values()
        {
            double[] d = { 0.5, 0.2, 0.9 };
            int[] s = { -1, 1, 1 };
            Sort.JennieSort(0, 2, d, s);
            Assert.Equal(new[] { 1, -1, 1 }, s);
        }

        [Fact]
        public void String_sort_uses_the_data_layer_order()
        {
            string[] s = { "zeta", "Alpha", "beta", "EMPTY" };
            string[] expected = (string[])s.Clone();
            Array.Sort(expected, System.Collections.Comparer.Default);
            Sort.StringVectorSort(s, 0, 3);
            Assert.Equal(expected, s);
        }
    }
}
