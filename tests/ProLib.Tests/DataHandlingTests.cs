using System;
using ProLib;
using Xunit;

namespace ProLib.Tests
{
    // PStat, NDStat, Transform and MatVec: missing-value clean-up, detect/non-detect split and
    // group vectors. Expected values worked out by hand.
    public class DataHandlingTests
    {
        // Missing = NaN, +-Infinity or >= 1.0E+31 (the worksheet's blank-cell value).
        static readonly double[] Raw = { 3.2, double.NaN, 1.0E+31, 4.5, double.PositiveInfinity, 2.0E+31, 0.7, double.NegativeInfinity };

        [Fact]
        public void Missing_values_are_counted_and_dropped_in_input_order()
        {
            int N = PStat.calc_Number_Observations(Raw);
            Assert.Equal(8, N);
            Assert.Equal(5, PStat.get_No_Observation_Count(N, Raw));
            Assert.Equal(new[] { 3.2, 4.5, 0.7 }, PStat.get_Data_Fix_Data_Array(N, Raw));
            Assert.Empty(PStat.get_Data_Fix_Data_Array(2, new[] { double.NaN, 1.0E+31 }));
            // DC sizes its output from the missing count, so the two must agree.
            Assert.Equal(new[] { 3.2, 4.5, 0.7 }, DC.Extract_DataFixed_Data_Vector(new object[] { new[] { 3.2, 1.0E+31, 4.5, 0.7 } }));
        }

        // Rows with a missing value go with their flag; flags other than 1 become 0 (non-detect).
        [Fact]
        public void Data_and_detect_arrays_stay_paired_and_flags_become_0_or_1()
        {
            double[] d = { 1.0, 2.0, double.NaN, 4.0, 5.0 };
            double[] det = { 1.0, 0.0, 1.0, 2.0, 1.0 };
            Assert.Equal(new[] { 1.0, 2.0, 4.0, 5.0 }, PStat.get_Data_Fix_Data_Array(5, d, det));
            Assert.Equal(new[] { 1.0, 0.0, 0.0, 1.0 }, PStat.get_Data_Fix_Detect_Array(5, d, det));

            double[] data, flags;
            bool error;
            PStat.Data_Fix(d, det, out data, out flags, out error);
            Assert.Equal(new[] { 1.0, 2.0, 4.0, 5.0 }, data);
            Assert.Equal(new[] { 1.0, 0.0, 0.0, 1.0 }, flags);
            Assert.True(error);   // the flag 2 on row 4
        }

        // A detect column shorter than the data: the rows without a flag are left out (the
        // report checks the lengths itself afterwards), nothing throws.
        [Fact]
        public void Short_detect_column_drops_the_rows_without_a_flag()
        {
            double[] d = { 1.0, 2.0, 3.0, 4.0 };
            double[] det = { 0.0, 1.0 };
            Assert.Equal(new[] { 1.0, 2.0 }, PStat.get_Data_Fix_Data_Array(4, d, det));
            Assert.Equal(new[] { 0.0, 1.0 }, PStat.get_Data_Fix_Detect_Array(4, d, det));
        }

        // Gamma ROS on a column with no non-detects has nothing to impute: the data come back
        // as they are, in input order.
        [Fact]
        public void Gamma_ROS_without_nondetects_returns_the_data()
        {
            double[] d = { 4.2, 1.5, 3.3, 2.8, 6.1 };
            double[] det = { 1, 1, 1, 1, 1 };
            Assert.Equal(d, ROS.get_ROS_Gamma_Position_Array(false, 5, d, det, out double[] percentile, out double[] quantile));
        }

        // data 5 1 3 2 7 3 with flags 1 0 1 0 1 0: detects 5 3 7, non-detects 1 2 3.
        static readonly double[] D = { 5, 1, 3, 2, 7, 3 };
        static readonly double[] Det = { 1, 0, 1, 0, 1, 0 };

        [Fact]
        public void Detects_and_nondetects_are_split_with_their_statistics()
        {
            Assert.Equal(3, NDStat.get_Detect_Count(6, Det));
            Assert.Equal(3, NDStat.get_Nondetect_Count(6, Det));
            Assert.Equal(3, NDStat.Number_Non_Detects(Det));
            Assert.Equal(new double[] { 5, 3, 7 }, NDStat.get_Detection_Array(6, D, Det));
            Assert.Equal(new double[] { 1, 2, 3 }, NDStat.get_Non_Detect_Array(6, D, Det));
            Assert.Equal(3.0, NDStat.calc_Maximum_Nondetect(6, D, Det));
            Assert.Equal(1.0, NDStat.calc_Minimum_Nondetect(6, D, Det));
            Assert.Equal(7.0, NDStat.calc_Maximum_Detect(6, D, Det));
            Assert.Equal(3.0, NDStat.calc_Minimum_Detect(6, D, Det));
            Assert.Equal(5.0, NDStat.calc_Median_Detect(6, D, Det));
            Assert.Equal(5.0, NDStat.calc_Observed_Mean(6, D, Det));
            Assert.Equal(4.0, NDStat.calc_Observed_Variance(6, D, Det), 12);   // ((0)+(4)+(4))/2
            Assert.Equal(3, NDStat.Nondetect_Distinct_Count(6, D, Det));
        }

        // Rightmost uncensored: detects above the largest non-detect (3), i.e. 5 and 7; with no
        // non-detect, all values.
        [Fact]
        public void Rightmost_uncensored_values_lie_above_the_largest_nondetect()
        {
            Assert.Equal(new double[] { 5, 7 }, NDStat.get_Rightmost_Uncensored_Array(6, D, Det));
            Assert.Equal(2, NDStat.get_Rightmost_Uncensored_Count(6, D, Det));
            Assert.Equal(3, NDStat.get_Rightmost_Uncensored_Count(3, new double[] { 1, 2, 3 }, new double[] { 1, 1, 1 }));
            Assert.Null(NDStat.get_Rightmost_Uncensored_Array(2, new double[] { 1, 5 }, new double[] { 1, 0 }));
        }

        // No non-detect: the ND extremes are NaN (the reports test for it); the detect array is
        // empty, not null, while the observed-data array is null.
        [Fact]
        public void Empty_subsets_give_NaN_extremes_and_the_documented_nulls()
        {
            double[] all = { 1, 1, 1 };
            Assert.True(double.IsNaN(NDStat.calc_Maximum_Nondetect(3, D, all)));
            Assert.True(double.IsNaN(NDStat.calc_Minimum_Nondetect(3, D, all)));
            Assert.True(double.IsNaN(GStat.calc_Maximum_Nondetect(3, D, all)));
            double[] none = { 0, 0, 0 };
            Assert.Empty(NDStat.get_Detection_Array(3, D, none));
            Assert.Null(Transform.get_Observed_Data_Array(3, D, none));
            Assert.True(double.IsNaN(NDStat.calc_Maximum_Detect(3, D, none)));
            Assert.Equal(new double[] { 5, 3, 7 }, Transform.get_Observed_Data_Array(6, D, Det));
        }

        [Fact]
        public void Log_transform_is_null_when_a_value_is_not_positive()
        {
            Assert.Equal(new[] { 0.0, Math.Log(2.0) }, Transform.get_Log_Transformed_Array(2, new[] { 1.0, 2.0 }));
            Assert.Null(Transform.get_Log_Transformed_Array(3, new[] { 1.0, 0.0, 2.0 }));
            Assert.Null(Transform.get_Log_Transformed_Array(2, new[] { 1.0, double.NaN }));
            // only the first n values count
            Assert.NotNull(Transform.get_Log_Transformed_Array(2, new[] { 1.0, 2.0, -1.0 }));
        }

        // A non-detect at 4.0 becomes 2.0; detects keep their value.
        [Fact]
        public void DL_over_2_halves_the_nondetects_only()
        {
            Assert.Equal(new[] { 2.0, 5.0, 0.5 }, Transform.get_DL_Over_2_Array(3, new[] { 4.0, 5.0, 1.0 }, new[] { 0.0, 1.0, 0.0 }));
            Assert.Equal(new[] { 2.0, 5.0, 0.5 }, MatVec.get_DL2_Vector(3, new[] { 4.0, 5.0, 1.0 }, new[] { 0.0, 1.0, 0.0 }));
        }

        // Ranks of 10 20 20 5: 5 -> 1, 10 -> 2, the two 20s share (3 + 4)/2 = 3.5.
        [Fact]
        public void Ranks_average_over_ties_and_ordering_copies()
        {
            double[] d = { 10, 20, 20, 5 };
            Assert.Equal(new[] { 2.0, 3.5, 3.5, 1.0 }, Transform.get_Ranked_Array(4, d));
            Assert.Equal(new double[] { 5, 10, 20, 20 }, Transform.get_Ordered_Array(4, d));
            Assert.Equal(new double[] { 10, 20, 20, 5 }, d);
        }

        // Group column shorter than the data (rows past it have no group); labels compare exactly.
        static readonly string[] G = { "b", "a", "b", "EMPTY", "a" };
        static readonly double[] V = { 1, 2, 3, 4, 5, 6, 7 };

        [Fact]
        public void Group_data_follows_the_labels_and_ignores_rows_without_a_label()
        {
            Assert.Equal(new double[] { 1, 3 }, MatVec.get_Group_Data_Vector_From_Full_Data_Vector(V.Length, "b", G, V));
            Assert.Equal(new double[] { 2, 5 }, MatVec.get_Group_Data_Vector_From_Full_Data_Vector(V.Length, "a", G, V));
            Assert.Empty(MatVec.get_Group_Data_Vector_From_Full_Data_Vector(V.Length, "A", G, V));
            Assert.Equal(2, MatVec.calc_Number_Items_In_GroupVector(5, "b", G));
        }

        // Items in the order of the data layer's SortedList (Comparer.Default), with their counts.
        [Fact]
        public void Group_items_are_ordered_and_counted()
        {
            var sorted = new System.Collections.SortedList();
            foreach (string g in G)
                sorted[g] = 0;
            var expected = new string[sorted.Count];
            sorted.Keys.CopyTo(expected, 0);

            Assert.Equal(expected, MatVec.get_Ordered_Group_Items_Vector(5, G));
            int[] counts;
            string[] items;
            MatVec.Group_Information(5, G, out counts, out items);
            Assert.Equal(expected, items);
            for (int k = 0; k < items.Length; k++)
                Assert.Equal(Array.FindAll(G, x => x == items[k]).Length, counts[k]);
        }

        [Fact]
        public void Vector_helpers_concatenate_clean_and_filter()
        {
            Assert.Equal(new double[] { 1, 2, 3 }, MatVec.add_Vector_to_Vector(new double[] { 1, 2 }, new double[] { 3 }));
            Assert.Equal(new double[] { 1, 2 }, MatVec.add_Vector_to_Vector(new double[] { 1, 2 }, null));
            Assert.Equal(new double[] { 1, 3 }, MatVec.get_Cleaned_Vector(new[] { 1, double.NaN, double.PositiveInfinity, 3 }));
            Assert.Equal(new double[] { 2, 0.5 }, MatVec.get_Positive_Vector(4, new[] { 2, 0, -1, 0.5 }));
            Assert.Equal(new object[] { "x", 1 }, MatVec.get_Object_Vector_Without_Null_Values(new object[] { null, "x", null, 1 }));
            Assert.Equal(new double[] { 0, 1, 1 }, MatVec.get_Navy_Non_Detect_Vector(3, new double[] { 1, 0, 2 }));
        }
    }
}
