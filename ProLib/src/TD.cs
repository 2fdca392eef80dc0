using System;

namespace ProLib
{
    public class TD
    {
        /// <summary>
        /// Builds evenly spaced events and keeps only usable values. A value is usable when it is
        /// not NaN and is below the 1e+31 missing-value sentinel. The caller passes n as the output
        /// length, so n must be at least the number of usable values. k returns how many leading
        /// slots were filled.
        /// </summary>
        public static void Build_Clean_Time_Series_Data(int n, double StartVal, double StepVal, double[] Values,
            out int k, out double[] EventVec, out double[] ValueVec)
        {
            int N;
            N = Values.Length;
            // On empty input k is 0 and both outputs are zero-length arrays, whatever n is.
            if (N < 1)
            {
                k = 0;
                EventVec = new double[N];
                ValueVec = new double[N];
                return;
            }
            // Events are built for every input position before any filtering, so a dropped value
            // leaves a gap in the kept events. For example, StartVal 2000, StepVal 0.5 and a NaN
            // at index 1 keep the events 2000 and 2001.
            var TmpEventVec = new double[N];
            TmpEventVec[0] = StartVal;
            k = 0;
            for (int i = 1; i < N; i++)
            {
                // Each event is the previous one plus the step, so position i holds StartVal +
                // i*StepVal up to floating rounding.
                TmpEventVec[i] = TmpEventVec[i - 1] + StepVal;
            }

            // Slots from k up to n stay at 0, so callers should read only the first k entries.
            EventVec = new double[n];
            ValueVec = new double[n];

            for (int i = 0; i < N; i++)
            {
                // The same filter as the overload above. ObsVec keeps the label of each kept value
                // so the three outputs stay index-aligned.
                if (!double.IsNaN(Values[i]) && Values[i] < 1e+31)
                {
                    EventVec[k] = TmpEventVec[i];
                    ValueVec[k] = Values[i];
                    k++;
                }
            }
        }





        /// <summary>
        /// Like the overload above, it also carries obsNumber labels, which must be at least as
        /// long as Values.
        /// </summary>
        public static void Build_Clean_Time_Series_Data(int n, double StartVal, double StepVal, double[] Values,
                                                        string[] obsNumber,
                                                        out int k,  out double[] EventVec,
                                                        out double[] ValueVec, out string[] ObsVec)
        {
            int N;
            N = Values.Length;
            if (N < 1)
            {
                k = 0;
                EventVec = new double[N];
                ValueVec = new double[N];
                ObsVec = new string[N];
                return;
            }
            var TmpEventVec = new double[N];
            TmpEventVec[0] = StartVal;
            k = 0;
            for (int i = 1; i < N; i++)
            {
                TmpEventVec[i] = TmpEventVec[i - 1] + StepVal;
            }

            EventVec = new double[n];
            ValueVec = new double[n];
            ObsVec = new string[n];


            for (int i = 0; i < N; i++)
            {
                if (!double.IsNaN(Values[i]) && Values[i] < 1e+31)
                {
                    EventVec[k] = TmpEventVec[i];
                    ValueVec[k] = Values[i];
                    ObsVec[k] = obsNumber[i];
                    k++;
                }
            }
        }



        /// <summary>
        /// Uses the caller's events instead of generated ones. It returns false with all outputs
        /// null when Events is shorter than Values, or when a non-NaN value has a NaN event.
        /// </summary>
        public static bool Build_Clean_Time_Series_Data(double[] Events, double[] Values, string[] GroupVector,
                                                        string[] obsNumber,
                                                        out int n, out double[] EventVec,
                                                        out double[] ValueVec, out string[] GrpVector, out string[] ObsVec)
        {
            n = 0;
            int N;
            N = Values.Length;
            int M = Events.Length;
            if (M < N)
            {
                n = 0;
                EventVec=null;
                ValueVec = null;
                GrpVector = null;
                ObsVec = null;
                return false;
            }
            // The first pass counts only pairs where both the event and the value are non-NaN. The
            // second pass fails as soon as a good value has a NaN event, so on success this count
            // equals the number of non-NaN values.
            for (int i = 0; i < N; i++)
            {
                if (!double.IsNaN(Events[i]) && !double.IsNaN(Values[i]))
                    n++;
            }

            EventVec = new double[n];
            ValueVec = new double[n];
            GrpVector = new string[n];
            ObsVec = new string[n];

            int kk = 0;
            for (int i = 0; i < N; i++)
            {
                // Only NaN marks a missing value here. Infinities and values at or above 1e+31 are
                // kept, unlike in the other cleaners.
                if (!double.IsNaN(Values[i]))
                {
                    // This is a good Value. Be sure the Event is Good.
                    if (double.IsNaN(Events[i])) // Bad Events Data.
                    {
                        n = 0;
                        EventVec = null;
                        ValueVec = null;
                        GrpVector = null;
                        ObsVec = null;
                        return false;  // <===
                    }
                    EventVec[kk] = Events[i];
                    ValueVec[kk] = Values[i];
                    // GroupVector and obsNumber are indexed by the Values position, so they must
                    // be at least as long as Values.
                    GrpVector[kk] = GroupVector[i];
                    ObsVec[kk] = obsNumber[i];
                    kk++;
                }
            }

            return true;
        }


        /// <summary>
        /// Numbers events separately within each group. The first row of a group gets StartVal, and
        /// each later row of that group gets the event at the immediately preceding index plus
        /// StepVal. Each group's rows are therefore expected to sit next to each other. For
        /// example, the groups A,A,B,B with step 1 give 0,1,0,1.
        /// </summary>
        public static bool Build_Clean_Time_Series_Data(double StartVal, double StepVal, double[] Values,
                                                        string[] GroupVector,
                                                        string[] ObsNumber,
                                                        out int n, out double[] EventVec,
                                                        out double[] ValueVec, out string[] GrpVector, out string[] ObsVec)
        {
            int N;
            N = Values.Length;
            int i,k;
            int NN = GroupVector.Length;
            // This is the list of distinct group labels, built before the length check. The loop
            // below visits each label once.
            string[] GroupVectorLocal = MatVec.get_Ordered_Group_Items_Vector(NN, GroupVector);
            int Ns = GroupVectorLocal.Length;

            var TmpEventVec = new double[N];
            n = 0;

            // Group labels must match the values one to one. Otherwise the method returns false
            // with null outputs and n = 0.
            if (NN != N)
            {
                EventVec = null;
                ValueVec = null;
                GrpVector = null;
                ObsVec = null;
                return false;
            }

            for (k = 0; k < Ns; k++)
            {
                string strVal = GroupVectorLocal[k];
                int jj = 0;
                for (i = 0; i < N; i++)
                {
                    if (strVal == GroupVector[i])
                    {
                        if (jj == 0)
                        {
                            TmpEventVec[i] = StartVal;
                        }
                        else
                        {
                            TmpEventVec[i] = TmpEventVec[i - 1] + StepVal;
                        }
                        jj++;
                    }
                }
            }

            // n counts only non-NaN values below 1e+31 and sizes the outputs, using the same rule
            // as the copy loop below.
            for (i = 0; i < N; i++)
            {
                if (!double.IsNaN(Values[i]) && Values[i] < 1e+31)
                    n++;
            }

            EventVec = new double[n];
            ValueVec = new double[n];

            ObsVec = new string[n];
            GrpVector = new string[n];

            k = 0;
            for (i = 0; i < N; i++)
            {
                if (!double.IsNaN(Values[i]) && Values[i] < 1e+31)
                {
                    EventVec[k] = TmpEventVec[i];
                    ValueVec[k] = Values[i];
                    GrpVector[k] = GroupVector[i];
                    ObsVec[k] = ObsNumber[i];
                    k++;
                }
            }

            return true;
        }


        /// <summary>
        /// Keeps values that are not NaN, not infinite and below 1e+31. Each kept value is labelled
        /// with its 1-based position in raw_data. For example, a value kept from index 4 gets the
        /// label "5".
        /// </summary>
        public static void CleanData(double[] raw_data, out int n, out double[] DataArray, out string[] ObsString)
        {
            // It's the programmers responsibility to ensure that raw_data is not nothing.
            double[] raw_data_vector = raw_data;
            int N,i;
            int NN=0;
            N = raw_data_vector.Length;
            string[] ObsStringLocal = new string[N];
            n = 0;
            // Get Good Data Count (n).
            for (i = 0; i < N; i++)
            {
                if (!double.IsNaN(raw_data_vector[i]) && !(double.IsInfinity(raw_data_vector[i]))
                     && raw_data_vector[i] < 1e+31)
                {
                    n++;
                }
                // Labels are made for every position, so the label keeps pointing at the original
                // row after dropped values close the gaps.
                ObsStringLocal[i] = Convert.ToString(i + 1);
            }
            // Allocate Data Output Space.
            DataArray = new double[n];
            ObsString = new string[n];

            for (i = 0; i < N; i++)
            {
                if (!double.IsNaN(raw_data_vector[i]) && !(double.IsInfinity(raw_data_vector[i]))
                     && raw_data_vector[i] < 1e+31)
                {
                    DataArray[NN] = raw_data_vector[i];
                    ObsString[NN] = ObsStringLocal[i];
                    NN++;
                }
            }
        }


        /// <summary>
        /// The outputs are index-aligned with the good values. CleanEventVector is null when
        /// EventVector is null, empty or has no good event for any good value.
        /// </summary>
        public static void TimeSeriesCleanedVectors(double[] EventVector, double[] ValueVector,
                                                    out double[] CleanEventVector, out double[] CleanValueVector)
        {
            // This program assumes that the two incoming vectors are already "cleaned", i.e.
            // (1) that Event/Time ties have been removed by either averaging values at ties (.BOTH)
            //     or selection by user:  (.FIRST, .SECOND)  <- See MatVec.Check_Event_Ties
            // (2) That insignificant "near" ties have been removed because of possible precision error
            //     See MatVec.XYTimeArraysAdjustForLaImportePrecision
            // In this step the event vectors are cleaned. NaN events are removed and  matching
            // NaN data values are removed.
            // We are left with two guarenteed clean vectors that have a 1-to-1 correspondence
            // of elements.

            int i;
            int NN = ValueVector.Length;
            int M = 0;
            int n=0;

            // A value counts toward M whether or not its event is good. n counts only the good
            // values whose event is also good, and n only decides whether an event array is
            // created at all.
            for (i = 0; i < NN; i++)
            {
                if (!double.IsNaN(ValueVector[i]) && !double.IsInfinity(ValueVector[i])
                                                  && ValueVector[i] < 1e+31)
                {
                    // This is a good (non-missing) Value. Be sure the Event is Good.
                    if (EventVector!=null && EventVector.Length>=1 && !double.IsNaN(EventVector[i])
                                                                   && !double.IsInfinity(EventVector[i])
                                                                   && EventVector[i] < 1e+31)
                    {
                        n++;
                    }
                    M++;
                }
            }

            int k = 0;
            CleanValueVector = new double[M];
            if (n > 0)
                CleanEventVector = new double[M];
            else
                CleanEventVector = null;

            for (i = 0; i < NN; i++)
            {
                if (!double.IsNaN(ValueVector[i]) && !double.IsInfinity(ValueVector[i])
                                                  && ValueVector[i] < 1e+31)
                {
                    // This is a good (non-missing) Value. Be sure the Event is Good.
                    if (EventVector!=null && EventVector.Length>=1
                        && !double.IsNaN(EventVector[i])
                        && !double.IsInfinity(EventVector[i])
                        && EventVector[i] < 1e+31)
                    {
                        // A good value with a bad event leaves 0.0 in that event slot, because
                        // only the value is copied for it.
                        CleanEventVector[k] = EventVector[i];
                    }
                    CleanValueVector[k] = ValueVector[i];
                    k++;
                }
            }
        }


        /// <summary>
        /// Returns N and M, the raw value and event lengths, and n and m, their good counts. The
        /// outputs hold only positions where both the value and the event are good. WarningFlag is
        /// set when anything was dropped or the good counts differ. For example, 5 values with one
        /// NaN and 5 good events give n=4, m=5, the flag set, and 4 pairs.
        /// </summary>
        public static void OLS_TimeSeriesCleanedVectors(double[] EventVector, double[] ValueVector,
                                                        out int M, out int m, out int N, out int n,
                                                        out bool WarningFlag,
                                                        out double[] CleanEventVector, out double[] CleanValueVector)
        {
            // This program assumes that the two incoming vectors are already "cleaned", i.e.
            // (1) that Event/Time ties have been removed by either averaging values at ties (.BOTH)
            //     or selection by user:  (.FIRST, .SECOND)  <- See MatVec.Check_Event_Ties
            // (2) That insignificant "near" ties have been removed because of possible precision error
            //     See MatVec.XYTimeArraysAdjustForLaImportePrecision
            // In this step the event vectors are cleaned. NaN events are removed and  matching
            // NaN data values are removed.
            // We are left with two guarenteed clean vectors that have a 1-to-1 correspondence
            // of elements.

            int i,j;
            n = 0;
            m = 0;
            int K = 0;
            WarningFlag = false;

            // Either input null gives null outputs and zero counts, with WarningFlag false.
            if (EventVector == null || ValueVector == null)
            {
                N = 0;
                M = 0;
                CleanEventVector = null;
                CleanValueVector = null;
                return;
            }


            N = ValueVector.Length;
            M = EventVector.Length;

            // Test for "bad" data
            int jj = M < N ? N : M;
            for (i = 0; i < N; i++)
            {
                if (!double.IsNaN(ValueVector[i]) && !double.IsInfinity(ValueVector[i])
                                                  && ValueVector[i] < 1e+31)
                {
                    n++;
                }
            }

            if (N > n)
            {
                WarningFlag = true;
            }

            for (i = 0; i < M; i++)
            {
                if (EventVector!=null && !double.IsNaN(EventVector[i]) && !double.IsInfinity(EventVector[i])
                                                                       && EventVector[i] < 1e+31)
                {
                    m++;
                }
            }

            if (M > m)
            {
                WarningFlag = true;
            }

            // K counts positions good in both vectors and sizes both outputs, so they always have
            // equal length.
            for (i = 0; i < jj; i++)
            {
                if (i<N && !double.IsNaN(ValueVector[i]) && !double.IsInfinity(ValueVector[i])
                                                   && ValueVector[i] < 1e+31
                                                   && EventVector!=null && i<M && !double.IsNaN(EventVector[i])
                                                   && !double.IsInfinity(EventVector[i])
                                                   && EventVector[i] < 1e+31)
                {
                    // This is a good (non-missing) Value. Be sure the Event is Good.
                    K++;
                }
            }
            if (m != n)
            {
                WarningFlag = true;
            }


            CleanValueVector = new double[K];
            CleanEventVector = new double[K];

            j = 0;
            for (i = 0; i < jj; i++)
            {
                if (i<N && !double.IsNaN(ValueVector[i]) && !double.IsInfinity(ValueVector[i])
                                                  && ValueVector[i] < 1e+31
                                                  && EventVector!=null && i<M && !double.IsNaN(EventVector[i])
                                                  && !double.IsInfinity(EventVector[i])
                                                  && EventVector[i] < 1e+31)
                {
                    // This is a good (non-missing) Value. Be sure the Event is Good.
                    CleanEventVector[j] = EventVector[i];
                    CleanValueVector[j] = ValueVector[i];
                    j++;
                }
            }
        }


        /// <summary>
        /// The same pairing rule as TimeSeriesCleanedVectors. m counts the good values that also
        /// have a good event. When m is 0 CleanEventVector is null.
        /// </summary>
        public static void MK_TimeSeriesCleanedVectors(double[] EventVector, double[] ValueVector,
                                                       out int m,
                                                       out double[] CleanEventVector,
                                                       out double[] CleanValueVector)
        {
            // This program assumes that the two incoming vectors are already "cleaned", i.e.
            // (1) that Event/Time ties have been removed by either averaging values at ties (.BOTH)
            //     or selection by user:  (.FIRST, .SECOND)  <- See MatVec.Check_Event_Ties
            // (2) That insignificant "near" ties have been removed because of possible precision error
            //     See MatVec.XYTimeArraysAdjustForLaImportePrecision
            // In this step the event vectors are cleaned. NaN events are removed and  matching
            // NaN data values are removed.
            // We are left with two guarenteed clean vectors that have a 1-to-1 correspondence
            // of elements.

            int i;
            int N = ValueVector.Length;
            int n = 0;
            m = 0;
            for (i = 0; i < N; i++)
            {
                if (!double.IsNaN(ValueVector[i]) && !double.IsInfinity(ValueVector[i])
                                                  && ValueVector[i] < 1e+31)
                {
                    // This is a good (non-missing) Value. Be sure the Event is Good.
                    if (EventVector!=null && EventVector.Length>=1 && !double.IsNaN(EventVector[i])
                                                                   && !double.IsInfinity(EventVector[i])
                                                                   && EventVector[i] < 1e+31)
                    {
                        m++;
                    }
                    n++;
                }
            }

            int k = 0;
            CleanValueVector = new double[n];
            if (m > 0)
                CleanEventVector = new double[n];
            else
                CleanEventVector = null;

            for (i = 0; i < N; i++)
            {
                if (!double.IsNaN(ValueVector[i]) && !double.IsInfinity(ValueVector[i])
                                                  && ValueVector[i] < 1e+31)
                {
                    // This is a good (non-missing) Value. Be sure the Event is Good.
                    if (EventVector!=null && EventVector.Length>=1 && !double.IsNaN(EventVector[i])
                                                                   && !double.IsInfinity(EventVector[i])
                                                                   && EventVector[i] < 1e+31)
                    {
                        CleanEventVector[k] = EventVector[i];
                    }
                    CleanValueVector[k] = ValueVector[i];
                    k++;
                }
            }
        }


        /// <summary>
        /// n counts the good values and m the good values with a good event. This overload accepts
        /// an EventVector shorter than ValueVector.
        /// </summary>
        public static void TS_TimeSeriesCleanedVectors(double[] EventVector, double[] ValueVector,
                                                       out int n, out int m,
                                                       out double[] CleanEventVector,
                                                       out double[] CleanValueVector)
        {
            // This program assumes that the two incoming vectors are already "cleaned", i.e.
            // (1) that Event/Time ties have been removed by either averaging values at ties (.BOTH)
            //     or selection by user:  (.FIRST, .SECOND)  <- See MatVec.Check_Event_Ties
            // (2) That insignificant "near" ties have been removed because of possible precision error
            //     See MatVec.XYTimeArraysAdjustForLaImportePrecision
            // In this step the event vectors are cleaned. NaN events are removed and  matching
            // NaN data values are removed.
            // It is assumed that the Time Series has at least N=3 data.
            // We are left with two guarenteed clean vectors that have a 1-to-1 correspondence
            // of elements.

            int k = 0;
            int N = ValueVector.Length;
            n = 0;
            m = 0;

            for (int i = 0; i < N; i++)
            {
                if (!double.IsNaN(ValueVector[i]) && !double.IsInfinity(ValueVector[i])
                                                  && ValueVector[i] < 1e+31)
                {
                    // This is a good (non-missing) Value. Be sure the Event is Good.
                    if (EventVector!=null && EventVector.Length>i && !double.IsNaN(EventVector[i])
                                                                   && !double.IsInfinity(EventVector[i])
                                                                   && EventVector[i] < 1e+31)
                    {
                        m++;
                    }
                    n++;
                }
            }

            CleanValueVector = new double[n];
            if (m > 0)
                CleanEventVector = new double[n];
            else
                CleanEventVector = null;

            for (int i = 0; i < N; i++)
            {
                double tmp = ValueVector[i];
                if (!double.IsNaN(tmp) && !double.IsInfinity(tmp)
                                       && ValueVector[i] < 1e+31)
                {
                    // This is a good (non-missing) Value. Be sure the Event is Good.
                    if (EventVector!=null && EventVector.Length>=1)
                    {
                        // A good value with a bad or absent event gets a NaN event, so the two
                        // outputs stay aligned slot for slot.
                        if(EventVector.Length>i && !double.IsNaN(EventVector[i]) && !double.IsInfinity(EventVector[i])
                                                && EventVector[i] < 1e+31)
                            CleanEventVector[k] = EventVector[i];
                        else if (CleanEventVector != null)
                            CleanEventVector[k] = double.NaN;
                    }
                    CleanValueVector[k] = ValueVector[i];
                    k++;
                }
            }
        }


        /// <summary>
        /// Keeps only positions where the event and the value are both finite and below 1e+31, so
        /// all three outputs have the same length. EventVector and obsStr must be at least as long
        /// as ValueVector.
        /// </summary>
        public static void TimeSeriesCleanedVectors(double[] EventVector, double[] ValueVector, string[] obsStr,
                                                    out double[] CleanEventVector,
                                                    out double[] CleanValueVector, out string[] CleanObsStr)
        {
            // This program assumes that the two incoming vectors are already "cleaned", i.e.
            // (1) that Event/Time ties have been removed by either averaging values at ties (.BOTH)
            //     or selection by user:  (.FIRST, .SECOND)  <- See MatVec.Check_Event_Ties
            // (2) That insignificant "near" ties have been removed because of possible precision error
            //     See MatVec.XYTimeArraysAdjustForLaImportePrecision
            // In this step the event vectors are cleaned. NaN events are removed and  matching
            // NaN data values are removed.
            // We are left with two guarenteed clean vectors that have a 1-to-1 correspondence
            // of elements.

            int i;
            int N = ValueVector.Length;
            int n = 0;
            for (i = 0; i < N; i++)
            {
                if(!double.IsNaN(EventVector[i]) && !double.IsInfinity(EventVector[i]) && EventVector[i]<1e+31 &&
                   !double.IsNaN(ValueVector[i]) && !double.IsInfinity(ValueVector[i]) && ValueVector[i]<1e+31)
                {
                    n++;
                }
            }

            int k = 0;
            CleanValueVector = new double[n];
            CleanEventVector = new double[n];
            CleanObsStr = new string[n];

            for (i = 0; i < N; i++)
            {
                if (!double.IsNaN(EventVector[i]) && !double.IsInfinity(EventVector[i]) && EventVector[i] < 1e+31 &&
                    !double.IsNaN(ValueVector[i]) && !double.IsInfinity(ValueVector[i]) && ValueVector[i] < 1e+31)
                {
                    CleanValueVector[k] = ValueVector[i];
                    CleanEventVector[k] = EventVector[i];
                    CleanObsStr[k] = obsStr[i];
                    k = k + 1;
                }
            }
        }


        /// <summary>
        /// Keeps the original length N, replacing each unusable entry with NaN so positions are
        /// preserved. n counts the usable entries.
        /// </summary>
        public static void TrendDataFix(double[] raw_data_vector, out int N, out int n, out double[] dataArray)
        {
            // It's the programmers responsibility to ensure that raw_data is not nothing.
            n = 0;
            N = raw_data_vector.Length;
            dataArray = new double[N];
            for (int i = 0; i < N; i++)
            {
                if (double.IsNaN(raw_data_vector[i]) || double.IsInfinity(raw_data_vector[i])
                                                     || raw_data_vector[i] >= 1e+31)
                {
                    dataArray[i] = double.NaN;
                }
                else
                {
                    dataArray[i] = raw_data_vector[i];
                    n++;
                }
            }
        }


        /// <summary>
        /// Same as above, and also labels every position with its 1-based index, bad positions
        /// included.
        /// </summary>
        public static void TrendDataFix(double[] raw_data_vector, out int N, out int n, out double[] dataArray,
                                        out string[] ObsString)
        {
            // It's the programmers responsibility to ensure that raw_data_vector is not nothing.
            n = 0;
            N = raw_data_vector.Length;
            dataArray = new double[N];
            ObsString = new string[N];
            for (int i = 0; i < N; i++)
            {
                if (double.IsNaN(raw_data_vector[i]) || double.IsInfinity(raw_data_vector[i])
                                                     || raw_data_vector[i] >= 1e+31)
                {
                    dataArray[i] = double.NaN;
                }
                else
                {
                    dataArray[i] = raw_data_vector[i];
                    n++;
                }

                ObsString[i] = Convert.ToString(i + 1);
            }
        }

        /// <summary>
        /// N is the input length, n the usable count, and ObsString the 1-based positions of the
        /// usable values (as CleanData).
        /// </summary>
        public static void TrendDataFix(double[] raw_data_vector, out int N, out int n, out string[] ObsString)
        {
            N = raw_data_vector.Length;
            CleanData(raw_data_vector, out n, out double[] dataArray, out ObsString);
        }

        /// <summary>
        /// The same for an events column: M events reported, m usable.
        /// </summary>
        public static void MK_DataFix(double[] Events, out int M, out int m, out string[] ObsString)
        {
            TrendDataFix(Events, out M, out m, out ObsString);
        }

        /// <summary>
        /// Checks group balance before touching the data. An unbalanced group returns BadData with
        /// null arrays and leaves N as the input length and n as 0.
        /// </summary>
        public static void TrendDataFix(double[] raw_data_vector, string[] GroupVector, out bool GoodGroup,
                                        out bool BadData, out int N, out int n, out double[] dataArray,
                                        out string[] ObsString)
        {
            // Multi-Site Mann-Kendall Trend
            // Trend Sens and Trend Mann-Kendall Vector Prep Utility

            // It's the programmers responsibility to ensure that raw_data_vector is not nothing.
            double[] data_vector = raw_data_vector;
            n = 0;
            N = data_vector.Length;
            GoodGroup = !Bad_Time_Series_Group(GroupVector);
            BadData = false;
            if (!GoodGroup)
            {
                BadData = true;
                dataArray = null;
                ObsString = null;
                return;
            }

            // Test for Missing Data. If missing data is found then
            // set the data vector element to NaN.
            for (int i = 0; i < N; i++)
            {
                if (double.IsNaN(data_vector[i]) || double.IsInfinity(data_vector[i])
                                                 || data_vector[i] >= 1e+31)
                {
                    data_vector[i] = double.NaN;
                }
                else
                {
                    n++;
                }
            }

            dataArray = new double[N];
            ObsString = new string[N];
            for (int i = 0; i < N; i++)
            {
                dataArray[i] = data_vector[i];
                ObsString[i] = Convert.ToString(i + 1);
            }
        }


        /// <summary>
        /// Returns true for bad data. Data is bad when there are fewer events than values, or when
        /// a non-NaN value has a NaN event. Only NaN counts as missing here.
        /// </summary>
        public static bool Bad_Events_Vector_Test(double[] Events_Vector, double[] Values_Vector)
        {
            // Bad Data occurs if either of these happens:
            //   1.) Events_Vector Length < Values_Vector Length
            //   2.) Value!=NaN and Event=NaN
            // Note that the programmer is resposible for making sure no NULLS are passed.
            int N = Values_Vector.Length;
            int NN = Events_Vector.Length;

            if (NN < N)
                return true;

            for (int i = 0; i < N; i++)
            {
                if (!double.IsNaN(Values_Vector[i]))
                {
                    if (double.IsNaN(Events_Vector[i]))
                    {
                        return true;
                    }
                }

            }

            return false;
        }


        /// <summary>
        /// Returns true when the groups are unbalanced. Every distinct label must appear exactly
        /// NN/Ns times, using integer division. For example, 10 rows in 3 groups expect 3 each, so
        /// no split passes.
        /// </summary>
        public static bool Bad_Time_Series_Group(string[] GroupVector)
        {
            int i, j;
            int NN = GroupVector.Length;
            string[] GroupVectorLocal = MatVec.get_Ordered_Group_Items_Vector(NN, GroupVector);
            int Ns = GroupVectorLocal.Length;
            int PerSiteCnt;
            int numSites = NN / Ns;

            for (i = 0; i < Ns; i++)
            {
                PerSiteCnt = 0;
                for (j = 0; j < NN; j++)
                {
                    if (GroupVectorLocal[i] == GroupVector[j])
                    {
                        PerSiteCnt++;
                    }
                }

                if (PerSiteCnt != numSites)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Rows are read as blocks of Ns, one row per group per time. Each non-NaN event in a block
        /// must equal the block's first event. For example, with Ns=3, indices 0..2 share one event
        /// and 3..5 the next.
        /// </summary>
        private static bool Verify_Time_Series_Event_Data(string[] GroupVector, double[] EventData)
        {
            int i;
            int NN = GroupVector.Length;

            string[] GroupVectorLocal = MatVec.get_Ordered_Group_Items_Vector(NN, GroupVector);
            int Ns = GroupVectorLocal.Length;

            double StartEvent = EventData[0];
            for (i = 0; i < NN; i++)
            {
                if (i % Ns == 0)
                {
                    // A NaN at a block start becomes the reference, and comparisons against NaN
                    // are always unequal, so the later non-NaN events in that block fail.
                    StartEvent = EventData[i];
                }

                if (EventData[i] != StartEvent && !double.IsNaN(EventData[i]))
                {
                    return false;
                }
                 
            }
            return true;
        }

        /// <summary>
        /// Returns true unless the non-NaN events strictly increase. A tie or a decrease both
        /// count, so 1,2,2 and 1,3,2 each return true. NaN entries are skipped.
        /// </summary>
        private static bool Test_Time_Series_Event_Data_For_Duplicates(double[] EventData)
        {
            int i;
            int N = EventData.Length;

            double max = double.MinValue;
            for (i = 0; i < N; i++)
            {
                if (!double.IsNaN(EventData[i]))
                {
                    if (max < EventData[i])
                    {
                        max = EventData[i];
                    }
                    else
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
