/*
 * Filters raw observation arrays before analysis and, in the time-series helpers, prepares
 * event/value pairs. A value counts as missing when it is NaN, infinite or at least 1.0E+31. The
 * DataFix and Attempt_DataFix overloads make two passes over the data: the first counts the valid
 * rows so the outputs can be sized exactly, and the second copies those rows. Each kept row takes
 * a label holding its 1-based position in the input, so callers can trace results back to the
 * original rows. Extract then picks one group out of the compacted arrays. The _TimeSeriesFix and
 * _Clean_Time_Series_Data routines check that the events line up with the values, and some of them
 * sort the pairs or test the event order.
 */
using System;

namespace ProLib
{
    public class DC
    {
        /// <summary>
        /// Unlike the other overloads, this one keeps all N rows in place instead of compacting
        /// them, and Index is just 0..N-1. It writes into Raw_DataArray: every NaN, infinite or
        /// oversized entry is replaced by 1.0E+31, so callers see the array changed. The out n
        /// counts rows below 1.0E+31. Returns false when the detect array is shorter than the data,
        /// or when any valid row has a detect that is not exactly 0 or 1.
        /// </summary>
        public static bool Attempt_ROS_DataFix(double[] Raw_DataArray, double[] Raw_DetectArray, out int N, out int n, out double[] DataArray, out double[] DetectArray, out int[] Index)
        {
            n = 0;
            N = Raw_DataArray.Length;
            Index = new int[N];
            // Index was already allocated above but is returned as null here. The other outs are
            // nulled too, so callers must check the return value before using any of them.
            if (Raw_DetectArray.Length < N)
            {
                DataArray = null;
                DetectArray = null;
                Index = null;
                return false;
            }

            bool GoodDetects = true;
            for (int i = 0; i < N; i++)
            {
                // Negative infinity also matches IsInfinity, so it is capped to 1.0E+31 as well.
                // Example: [3, NaN, -Inf] becomes [3, 1.0E+31, 1.0E+31].
                if (double.IsNaN(Raw_DataArray[i]) || double.IsInfinity(Raw_DataArray[i]) || Raw_DataArray[i] > 1.0E+31)
                {
                    Raw_DataArray[i] = 1.0E+31;
                }

                Index[i] = i;
            }

            DataArray = new double[N];
            DetectArray = new double[N];
            for (int i = 0; i < N; i++)
            {
                // This comparison works only because the first loop capped every bad value at
                // exactly 1.0E+31, so "less than" means "valid".
                if (Raw_DataArray[i] < 1.0E+31)
                {
                    // A NaN or infinite detect also fails the 0/1 test below and is stored as
                    // 1.0E+31. Setting the flag here as well makes no difference to the result.
                    if (double.IsNaN(Raw_DetectArray[i]) || double.IsInfinity(Raw_DetectArray[i]))
                    {
                        GoodDetects = false;
                    }

                    DataArray[i] = Raw_DataArray[i];
                    if (Raw_DetectArray[i] == 1.0d || Raw_DetectArray[i] == 0.0d)
                    {
                        DetectArray[i] = Raw_DetectArray[i];
                    }
                    else
                    {
                        // Within the kept rows, 1.0E+31 marks an unusable detect code. Rows with
                        // missing data get NaN instead (below), so the two cases stay apart.
                        DetectArray[i] = 1.0E+31;
                        GoodDetects = false;
                    }

                    n++;
                }
                else
                {
                    DataArray[i] = Raw_DataArray[i];
                    DetectArray[i] = double.NaN;
                }
            }

            return GoodDetects;
        }

        /// <summary>
        /// Takes the data as object and casts it to double[], so any other runtime type throws
        /// InvalidCastException. Example: [2.0, NaN, 1.0E+31, 4.5] gives n = 2, DataArray [2.0,
        /// 4.5] and ObsString ["1", "4"].
        /// </summary>
        public static void 
            DataFix(
                object         objData, 
            out int            n, 
            out double[] DataArray, 
            out string[] ObsString)
        {
            double[] data = (double[])objData;
            int  i = 0;
            int ii = 0;
            int N = data.Length;
            string[] tmp_obs = new string[N];

            n = 0;
            // First pass: count the valid rows and build a 1-based label for every row, valid or
            // not, so the second pass can index labels by the original position.
            for (i = 0; i < N; i++)
            {
                if (!double.IsNaN(data[i]) && !double.IsInfinity(data[i]) && data[i] < 1.0E+31)
                {
                    n++;
                }
                tmp_obs[i] = (i+1).ToString();
            }
            DataArray = new double[n];
            ObsString = new string[n];
            for (i = 0; i < N; i++)
            {
                if (!double.IsNaN(data[i]) && !double.IsInfinity(data[i]) && data[i] < 1.0E+31)
                {
                    DataArray[ii] = data[i];
                    ObsString[ii] = tmp_obs[i];
                    ii++;
                }
            }
        }

        /// <summary>
        /// Same filtering as the single-array overload, but it also carries the group label of each
        /// kept row. raw_Group_Vector must be at least as long as the data, because it is indexed
        /// by the original position.
        /// </summary>
        public static void 
            DataFix(
                object         objData, 
                string[]       raw_Group_Vector, 
            out int            n, 
            out double[] DataArray, 
            out string[] GrpVector,
            out string[] ObsString)
        {
            double[] data = (double[])objData;
            int  i = 0;
            int ii = 0;
            int N = data.Length;
            string[] tmp_obs = new string[N];

            n = 0;
            for (i = 0; i < N; i++)
            {
                if (!double.IsNaN(data[i]) && !double.IsInfinity(data[i]) && data[i] < 1.0E+31)
                {
                    n++;
                }
                tmp_obs[i] = (i+1).ToString();
            }
            DataArray = new double[n];
            ObsString = new string[n];
            GrpVector = new string[n];
            for (i = 0; i < N; i++)
            {
                if (!double.IsNaN(data[i]) && !double.IsInfinity(data[i]) && data[i] < 1.0E+31)
                {
                    DataArray[ii] = data[i];
                    ObsString[ii] = tmp_obs[i];
                    // Group labels are copied as they are. A null label survives into GrpVector.
                    GrpVector[ii] = raw_Group_Vector[i];
                    ii++;
                }
            }
        }

        /// <summary>
        /// Compacts the data and detects together, keeping only rows with valid data. The return
        /// value reports whether every kept row had a detect of exactly 0 or 1. A short detect
        /// array returns false with null outputs and n = 0.
        /// </summary>
        public static bool 
            Attempt_DataFix(
                object         objData, 
                object         objDetect, 
            out int            n, 
            out double[] DataArray, 
            out double[] DetectArray, 
            out string[] ObsString)
        {
            double[] data    = (double[])objData;
            double[] detects = (double[])objDetect;
            int  i = 0;
            int ii = 0;
            int N  = data.Length;
            string[] tmp_obs = new string[N];
            
            // Checked before any indexing, so the second loop can read detects[i] for every i
            // below N.
            if (detects.Length < N)
            {
                n = 0;
                DataArray = null;
                DetectArray = null;
                ObsString = null;
                return false;
            }

            bool GoodDetects = true;
            n = 0;
            for (i = 0; i < N; i++)
            {
                if (!double.IsNaN(data[i]) && !double.IsInfinity(data[i]) && data[i] < 1.0E+31)
                {
                    n++;
                }
                tmp_obs[i] = (i+1).ToString();
            }
            DataArray   = new double[n];
            DetectArray = new double[n];
            ObsString   = new string[n];
            for (i = 0; i < N; i++)
            {
                if (!double.IsNaN(data[i]) && !double.IsInfinity(data[i]) && data[i] < 1.0E+31)
                {
                    // Only rows that pass the data filter are checked, so a bad detect on a
                    // missing-data row does not clear GoodDetects.
                    if(double.IsNaN(detects[i]) || double.IsInfinity(detects[i]) || detects[i] >= 1.0E+31)
                        GoodDetects = false;

                    DataArray[ii] = data[i];
                    if(detects[i] == 1.0d || detects[i] == 0.0d)
                        DetectArray[ii] = detects[i];
                    else 
                    {
                        // Here, unlike Attempt_ROS_DataFix, an invalid detect becomes NaN. So in
                        // this output, NaN means "unusable detect".
                        DetectArray[ii] = double.NaN;
                        GoodDetects = false;
                    }
                    ObsString[ii] = tmp_obs[i];
                    ii++;
                }
            }
            return GoodDetects;
        }

        /// <summary>
        /// Like Attempt_DataFix, but it returns no status and normalises the detects instead of
        /// flagging them. Any detect that is not exactly 1 becomes 0.
        /// </summary>
        public static void 
            DataFix(
                object         objData, 
                object         objDetect, 
                string[]       raw_Group_Vector, 
            out int            n, 
            out double[] DataArray, 
            out double[] DetectArray, 
            out string[] GrpVector,
            out string[] ObsString)
        {
            double[] data       = (double[])objData;
            double[] detects    = (double[])objDetect;
            int  i  = 0;
            int ii  = 0;
            int N   = data.Length;
            string[] tmp_obs = new string[N];
            
            if (detects.Length < N)
            {
                n = 0;
                DataArray = null;
                DetectArray = null;
                GrpVector = null;
                ObsString = null;
                return;
            }

            n = 0;
            for (i = 0; i < N; i++)
            {
                if (!double.IsNaN(data[i]) && !double.IsInfinity(data[i]) && data[i] < 1.0E+31)
                {
                    n++;
                }
                // This writes into the caller's array, because detects is the same array object
                // that was passed in as objDetect. The change covers all N rows, including rows
                // whose data is later dropped. Example: [1, 0.5, NaN] becomes [1, 0, 0].
                if(detects[i] != 1.0d)
                    detects[i] = 0.0d;
                tmp_obs[i] = (i+1).ToString();
            }
            DataArray   = new double[n];
            DetectArray = new double[n];
            ObsString   = new string[n];
            GrpVector   = new string[n];
            for (i = 0; i < N; i++)
            {
                if (!double.IsNaN(data[i]) && !double.IsInfinity(data[i]) && data[i] < 1.0E+31)
                {
                    DataArray[ii]   = data[i];
                    DetectArray[ii] = detects[i];
                    ObsString[ii]   = tmp_obs[i];
                    GrpVector[ii]   = raw_Group_Vector[i];
                    ii++;
                }
            }
        }

        /// <summary>
        /// Typed double[] form of the object overload, with the same result. Labels are 1-based
        /// positions in raw_data.
        /// </summary>
        public static void 
            DataFix(
                double[]       raw_data, 
            out int            n, 
            out double[] DataArray, 
            out string[] ObsString)
        {
            int i  = 0;
            int ii = 0;
            int N  = raw_data.Length;
            string[] tmp_obs = new string[N];

            n = 0;
            for (i = 0; i < N; i++)
            {
                tmp_obs[i] = (i+1).ToString();
                if (!double.IsNaN(raw_data[i]) && !double.IsInfinity(raw_data[i]) && raw_data[i] < 1.0E+31)
                {
                    n++;
                }
            }
            DataArray = new double[n];
            ObsString = new string[n];
            for (i = 0; i < N; i++)
            {
                if (!double.IsNaN(raw_data[i]) && !double.IsInfinity(raw_data[i]) && raw_data[i] < 1.0E+31)
                {
                    DataArray[ii] = raw_data[i];
                    ObsString[ii] = tmp_obs[i];
                    ii++;
                }
            }
        }

        /// <summary>
        /// Carries group labels like the object overload but accepts a null raw_Group_Vector. In
        /// that case GrpVector comes back null whenever at least one row is valid, and as an empty
        /// array when none are.
        /// </summary>
        public static void 
            DataFix(
                double[]       raw_data, 
                string[]       raw_Group_Vector, 
            out int            n, 
            out double[] DataArray, 
            out string[] GrpVector,
            out string[] ObsString)
        {
            int i = 0, ii = 0;
            int N = raw_data.Length;
            string[] tmp_obs = new string[N];

            n = 0;
            for (i = 0; i < N; i++)
            {
                if (!double.IsNaN(raw_data[i]) && !double.IsInfinity(raw_data[i]) && raw_data[i] < 1.0E+31)
                {
                    n++;
                }
                tmp_obs[i] = (i+1).ToString();
            }
            DataArray = new double[n];
            ObsString = new string[n];
            GrpVector = new string[n];
            for (i = 0; i < N; i++)
            {
                if (!double.IsNaN(raw_data[i]) && !double.IsInfinity(raw_data[i]) && raw_data[i] < 1.0E+31)
                {
                    DataArray[ii] = raw_data[i];
                    ObsString[ii] = tmp_obs[i];
                    // Once GrpVector has been set to null, later rows take this same branch again,
                    // so the null result is stable for the rest of the loop.
                    if (raw_Group_Vector != null)
                    {
                        GrpVector[ii] = raw_Group_Vector[i];
                    }
                    else 
                    {
                        GrpVector = null;
                    }
                    ii++;
                }
            }
        }

        /// <summary>
        /// Typed form with detects. The detects are copied into tmp_det, not normalised in place,
        /// so the caller's raw_detects array is left unchanged. Anything other than exactly 1, NaN
        /// included, becomes 0.
        /// </summary>
        public static void 
            DataFix(
                double[]       raw_data, 
                double[]       raw_detects, 
            out int            n, 
            out double[] DataArray, 
            out double[] DetectArray, 
            out string[] ObsString)
        {
            int i  = 0;
            int ii = 0;
            int N  = raw_data.Length;
            string[] tmp_obs = new string[N];
            double[] tmp_det = new double[N];
            
            // tmp_det and tmp_obs are allocated before this check. When the detects are too short
            // they are simply dropped with the nulled outputs.
            if (raw_detects.Length < N)
            {
                n = 0;
                DataArray = null;
                DetectArray = null;
                ObsString = null;
                return;
            }

            n = 0;
            for (i = 0; i < N; i++)
            {
                if (!double.IsNaN(raw_data[i]) && !double.IsInfinity(raw_data[i]) && raw_data[i] < 1.0E+31)
                {
                    n++;
                }
                if (raw_detects[i] == 1.0d)
                {
                    tmp_det[i] = 1.0d;
                }
                else
                {
                    tmp_det[i] = 0.0d;
                }
                tmp_obs[i] = (i+1).ToString();
            }
            DataArray   = new double[n];
            DetectArray = new double[n];
            ObsString   = new string[n];
            for (i = 0; i < N; i++)
            {
                if (!double.IsNaN(raw_data[i]) && !double.IsInfinity(raw_data[i]) && raw_data[i] < 1.0E+31)
                {
                    DataArray[ii]   = raw_data[i];
                    DetectArray[ii] = tmp_det[i];
                    ObsString[ii]   = tmp_obs[i];
                    ii++;
                }
            }
        }

        /// <summary>
        /// Combines the detect normalisation above (a copy; only exactly 1 stays 1) with group
        /// labels. raw_Group_Vector must not be null and must cover every data row.
        /// </summary>
        public static void 
            DataFix(
                double[]       raw_data, 
                double[]       raw_detects, 
                string[]       raw_Group_Vector, 
            out int            n, 
            out double[] DataArray, 
            out double[] DetectArray, 
            out string[] GrpVector,
            out string[] ObsString)
        {
            int i  = 0;
            int ii = 0;
            int N  = raw_data.Length;
            double[] tmp_det = new double[N];
            string[] tmp_obs = new string[N];
            
            if (raw_detects.Length < N)
            {
                n = 0;
                DataArray = null;
                DetectArray = null;
                GrpVector = null;
                ObsString = null;
                return;
            }

            n = 0;
            for (i = 0; i < N; i++)
            {
                if (!double.IsNaN(raw_data[i]) && !double.IsInfinity(raw_data[i]) && raw_data[i] < 1.0E+31)
                {
                    n++;
                }
                if (raw_detects[i] == 1.0d)
                {
                    tmp_det[i] = 1.0d;
                }
                else
                {
                    tmp_det[i] = 0.0d;
                }
                tmp_obs[i] = (i+1).ToString();
            }
            DataArray   = new double[n];
            DetectArray = new double[n];
            ObsString   = new string[n];
            GrpVector   = new string[n];
            for (i = 0; i < N; i++)
            {
                if (!double.IsNaN(raw_data[i]) && !double.IsInfinity(raw_data[i]) && raw_data[i] < 1.0E+31)
                {
                    DataArray[ii]   = raw_data[i];
                    DetectArray[ii] = tmp_det[i];
                    ObsString[ii]   = tmp_obs[i];
                    GrpVector[ii]   = raw_Group_Vector[i];
                    ii++;
                }
            }
        }

        /// <summary>
        /// Picks the rows whose group label equals Group. It uses the string == operator, which
        /// compares text, so a null Group matches null labels. It counts first and then copies,
        /// keeping the original order and the row labels. With no match, ng = 0 and the outputs are
        /// empty arrays.
        /// </summary>
        public static void Extract(double[] DataArray, string Group, string[] GrpVector, string[] ObsString, out int ng, out double[] GroupData, out string[] GroupObs)
        {
            int i =0, ii=0, N = DataArray.Length;
            ng = 0;
            for (i = 0; i < N; i++)
            {
                if(GrpVector[i] == Group)
                    ng++;
            }
            GroupData   = new double[ng];
            GroupObs   = new string[ng];
            for (i = 0; i < N; i++)
            {
                if(GrpVector[i] == Group)
                {
                    GroupData[ii] = DataArray[i];
                    GroupObs[ii]  = ObsString[i];
                    ii++;
                }
            }
        }

        /// <summary>
        /// Same selection as the other Extract, with the detect of each chosen row carried
        /// alongside. All four input arrays must be at least as long as DataArray.
        /// </summary>
        public static void Extract(double[] DataArray, double[] DetectArray, string Group, string[] GrpVector, string[] ObsString, out int ng, out double[] GroupData, out double[] GroupDetects, out string[] GroupObs)
        {
            int i =0, ii=0, N = DataArray.Length;
            ng = 0;
            for (i = 0; i < N; i++)
            {
                if(GrpVector[i] == Group)
                    ng++;
            }
            GroupData    = new double[ng];
            GroupDetects = new double[ng];
            GroupObs     = new string[ng];
            for (i = 0; i < N; i++)
            {
                if(GrpVector[i] == Group)
                {
                    GroupData[ii]    = DataArray[i];
                    GroupDetects[ii] = DetectArray[i];
                    GroupObs[ii]     = ObsString[i];
                    ii++;
                }
            }
        }

        /// <summary>
        /// Only the first element of objDataArray is used, cast to double[]. The output size comes
        /// from the PStat count, subtracted from N.
        /// </summary>
        public static double[] Extract_DataFixed_Data_Vector(object[] objDataArray)
        {
            double[] data = (double[])objDataArray[0];
            int i = 0, tmp_n = 0, N = data.Length;
            int count = N - PStat.get_No_Observation_Count(N, data);
            
            // No remaining observations gives null, not an empty array, so callers must handle
            // null.
            if (count <= 0) return null;

            double[] DataVec = new double[count];
            
            for (i = 0; i < N; i++)
            {
                // A NaN anywhere makes the whole result null. Entries at or above 1.0E+31 are
                // skipped instead.
                if(double.IsNaN(data[i])) return null;
                if (data[i] < 1.0E+31)
                {
                    DataVec[tmp_n++] = data[i];
                }
            }
            return DataVec;
        }


        /// <summary>
        /// Returns true only when every distinct group label occurs the same number of times, N /
        /// NG. Example: labels A,B,A,B gives NG = 2 and NGobs = 2, so true; A,A,B gives NGobs = 1
        /// and A counts 2, so false. Because of the integer division, NGobs rounds down, and an
        /// uneven count fails.
        /// </summary>
        private static bool _Verify_Time_Series_Group(string[] GroupVector)
        {
            int i  = 0, ii;
            int N  = GroupVector.Length;
            string[] ordered_uniques = MatVec.get_Ordered_Group_Items_Vector(N, GroupVector);
            int count;
            int NG = ordered_uniques.Length;
            int NGobs = N / NG;

            for (i = 0; i < NG; i++)
            {
                count = 0;
                for (ii = 0; ii < N; ii++)
                {
                    if (ordered_uniques[i] == GroupVector[ii])
                        count++;
                }
                if (count != NGobs)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Walks the event array in blocks of NG entries. The first entry of each block is the
        /// reference, and any later non-NaN entry in the block must equal it. NaN entries are
        /// ignored, except that a NaN at the start of a block becomes the reference, and then every
        /// non-NaN entry in that block fails the comparison.
        /// </summary>
        private static bool _Verify_Time_Series_Event_Data(string[] GroupVector, double[] EventData)
        {
            int i  = 0; 
            int N  = GroupVector.Length;
            string[] ordered_uniques = MatVec.get_Ordered_Group_Items_Vector(N, GroupVector);
            int NG = ordered_uniques.Length;
            int NGobs = N / NG;
            double tmp_data = EventData[0];

            for (i = 0; i < N; i++)
            {
                if(i % NG == 0) tmp_data = EventData[i];
                if(EventData[i] != tmp_data && !double.IsNaN(EventData[i]))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Returns true as soon as a non-NaN entry is not strictly greater than the previous
        /// non-NaN entry, so it catches both repeats and descending steps. NaNs are skipped.
        /// Example: [1, NaN, 2, 2] gives true, and [1, NaN, 3] gives false.
        /// </summary>
        private static bool _Test_Time_Series_Event_Data_For_Duplicates(double[] EventData)
        {
            int i  = 0;
            int N  = EventData.Length;
            double past_event = double.MinValue;

            for (i = 0; i < N; i++)
            {
                if (!double.IsNaN(EventData[i]))
                {
                    if (past_event < EventData[i])
                    {
                        past_event = EventData[i];
                    }
                    else  return true;
                }
            }

            return false;
        }
        
        /// <summary>
        /// Grouped time-series preparation. It first requires equal-sized groups and at least as
        /// many events as values. Any missing event then fails the whole call, while missing values
        /// are kept as NaN. The rows are copied and labelled, then handed to the Sort routine
        /// together with GroupVector, and the events are checked against the groups afterwards.
        /// Finally, every row with a missing value gets a NaN event too, so both arrays agree on
        /// which rows are empty.
        /// </summary>
        public static void 
            _TimeSeriesFix(
                double[]         tmpEvent, 
                double[]         tmpValue, 
                string[]         GroupVector,
            out bool            GoodGroup,
            out bool            BadData,
            out int             n, 
            out int             m, 
            out double[]  EventArray, 
            out double[]  ValueArray, 
            out string[]    ObsString)
        {
            // These are the caller's arrays, not copies. The NaN marking below writes into
            // tmpValue.
            double[] EventVector = tmpEvent;
            double[] ValueVector = tmpValue;

            int i  = 0;
            int ii = 0;
            n = ValueVector.Length;
            m = EventVector.Length;
            GoodGroup = _Verify_Time_Series_Group(GroupVector);
            BadData = false;

            // GoodGroup is computed before this test, so a group failure returns with GoodGroup
            // false and BadData true.
            if (n > m || !GoodGroup)
            {
                BadData = true;
                EventArray = null;
                ValueArray = null;
                ObsString = null;
                return;
            }

            // Only the first n events are examined and copied. Events beyond the number of values
            // are dropped from the output.
            for (i = 0; i < n; i++)
            {
                if ( double.IsNaN(ValueVector[i]) || double.IsInfinity(ValueVector[i]) || ValueVector[i] >= 1.0E+31 )
                {
                    ValueVector[i] = double.NaN;
                }
                if ( double.IsNaN(EventVector[i]) || double.IsInfinity(EventVector[i]) || EventVector[i] >= 1.0E+31 )
                {
                    BadData = true;
                }
            }

            if (BadData)
            {
                EventArray = null;
                ValueArray = null;
                ObsString = null;
                return;
            }

            EventArray    = new double[n];
            ValueArray  = new double[n];
            ObsString   = new string[n];
            for (i = 0; i < n; i++)
            {
                EventArray[i] = EventVector[i];
                ValueArray[i]   = ValueVector[i];
                ObsString[i] = (i+1).ToString();
                ii++;
            }

            Sort.DataDetectObsStrGroupSort(0, n-1, EventArray, ValueArray, ObsString, GroupVector);
            // GoodGroup is overwritten here with the event-block check, run on the arrays as they
            // stand after the sort call.
            GoodGroup = _Verify_Time_Series_Event_Data(GroupVector, EventArray);

            for (i = 0; i < n; i++ )
            {
                if (double.IsNaN(ValueArray[i]))
                {
                    EventArray[i] = double.NaN;
                }
            }
        }
        
        /// <summary>
        /// Keeps only the valid values and labels each one with its 1-based original position.
        /// Example: [4, 1.0E+31, 6] gives n = 2, [4, 6] and labels "1", "3".
        /// </summary>
        public static void 
            _TimeSeriesFix(
                double[]         tmpValue, 
            out int             n, 
            out double[]  ValueArray, 
            out string[]    ObsString)
        {
            int i  = 0;
            int ii = 0;    
            n = 0;
            for (i = 0; i < tmpValue.Length; i++)
            {
                if(tmpValue[i] < 1.0E+31 && !double.IsNaN(tmpValue[i]) && !double.IsInfinity(tmpValue[i]))
                    n++;
            }
            ValueArray  = new double[n];
            ObsString   = new string[n];
            for (i = 0; i < tmpValue.Length; i++ )
            {
                if(tmpValue[i] < 1.0E+31 && !double.IsNaN(tmpValue[i]) && !double.IsInfinity(tmpValue[i]))
                { 
                    ValueArray[ii] = tmpValue[i];
                    ObsString[ii] = (i+1).ToString();
                    ii++;
                }
            }
        }

        /// <summary>
        /// Keeps every row. Invalid values become NaN in both the output and the caller's tmpValue,
        /// because ValueVector is the same array. With this code BadData always stays false.
        /// </summary>
        public static void 
            _TimeSeriesFix(
                double[]         tmpValue, 
            out bool            BadData,
            out int             n, 
            out double[]        ValueArray, 
            out string[]        ObsString)
        {
            int i  = 0;
            double[] ValueVector = tmpValue;
            n = ValueVector.Length;
            BadData = false;
            
            for (i = 0; i < n; i++)
            {
                if (double.IsNaN(ValueVector[i]) || double.IsInfinity(ValueVector[i]) || ValueVector[i] >= 1.0E+31)
                {
                    ValueVector[i] = double.NaN;
                }
            }

            ValueArray    = new double[n];
            ObsString   = new string[n];
            for (i = 0; i < n; i++)
            {
                ValueArray[i]   = ValueVector[i];
                ObsString[i] = (i+1).ToString();
            }
        }

        /// <summary>
        /// Makes the missing markers symmetric: a NaN in either array turns the partner entry into
        /// NaN. Only NaN is tested, not infinity or 1.0E+31. The length comes from the values, so
        /// tmpEvent must be at least that long. Example: events [1, NaN, 3] and values [5, 6, NaN]
        /// give [1, NaN, NaN] and [5, NaN, NaN].
        /// </summary>
        public static void 
            _TimeSeriesFix(
                double[]         tmpEvent, 
                double[]         tmpValue, 
            out double[]        EventArray, 
            out double[]        ValueArray)
        {
            double[] EventVector = tmpEvent;
            double[] ValueVector = tmpValue;
            int i  = 0;
            int n  = ValueVector.Length;
            EventArray    = new double[n];
            ValueArray    = new double[n];
            for (i = 0; i < n; i++)
            {
                EventArray[i] = EventVector[i];
                ValueArray[i]   = ValueVector[i];
                if(double.IsNaN(ValueArray[i]))
                {
                    EventArray[i] = double.NaN;
                }
                if(double.IsNaN(EventArray[i]))
                {
                    ValueArray[i] = double.NaN;
                }
            }
        }

        /// <summary>
        /// Keeps the value rows whose event and value are both valid. Events beyond the values are
        /// appended after them. A missing event paired with a valid value fails the call, with
        /// BadData and BadEventOrder both set. The first n pairs go to the Sort routine, and then
        /// the whole event array is tested for repeats or out-of-order entries.
        /// </summary>
        public static void 
            _TimeSeriesFix(
                double[]         tmpEvent, 
                double[]         tmpValue, 
            out bool            BadEventOrder,
            out bool            BadData,
            out int             n, 
            out int             m, 
            out double[]        EventArray, 
            out double[]        ValueArray, 
            out string[]        ObsString)
        {
            double[] EventVector = tmpEvent;
            double[] ValueVector = tmpValue;

            int i  = 0;
            int ii = 0;
            n = ValueVector.Length;
            m = EventVector.Length;
            BadData = false;

            if (n > m)
            {
                BadData = true;
                BadEventOrder = true;
                EventArray = null;
                ValueArray = null;
                ObsString = null;
                return;
            }

            n = 0;
            // m is restarted from the number of trailing events that have no value, and each kept
            // pair adds one. Example: 5 events, 3 values with value[1] missing gives m = 2 + 2 = 4
            // and n = 2, and EventArray becomes [e0, e2, e3, e4].
            m = EventVector.Length - ValueVector.Length;
            for (i = 0; i < ValueVector.Length; i++ )
            {
                if ( double.IsNaN(EventVector[i]) || double.IsInfinity(EventVector[i]) || EventVector[i] >= 1.0E+31 )
                {
                    if ( !double.IsNaN(ValueVector[i]) && !double.IsInfinity(ValueVector[i]) && ValueVector[i] < 1.0E+31 )
                    {
                        BadData = true;
                    }
                }
                else 
                {
                    // A valid event with a missing value is dropped silently. Only the opposite
                    // case is an error.
                    if ( !double.IsNaN(ValueVector[i]) && !double.IsInfinity(ValueVector[i]) && ValueVector[i] < 1.0E+31 )
                    {
                        m++;
                        n++;
                    }
                }
            }

            if (BadData)
            {
                BadEventOrder = true;
                EventArray = null;
                ValueArray = null;
                ObsString = null;
                return;
            }

            EventArray  = new double[m];
            ValueArray  = new double[n];
            ObsString   = new string[n];
            for (i = 0; i < ValueVector.Length; i++ )
            {
                if ( !double.IsNaN(ValueVector[i]) && !double.IsInfinity(ValueVector[i]) && ValueVector[i] < 1.0E+31 )
                {
                    EventArray[ii]  = EventVector[i];
                    ValueArray[ii]  = ValueVector[i];
                    ObsString[ii]   = (i+1).ToString();
                    ii++;
                }
            }
            // The trailing events are copied as they are, without the validity test used for the
            // paired rows.
            for (i = ValueVector.Length; i < EventVector.Length; i++)
            {
                EventArray[ii] = EventVector[i];
                ii++;
            }

            // Only indices 0..n-1 are passed, so the appended trailing events stay in place. The
            // duplicate test below still runs over all m entries.
            Sort.DataDetectObservation(0, n-1, EventArray, ValueArray, ObsString);
            BadEventOrder = _Test_Time_Series_Event_Data_For_Duplicates(EventArray);
        }
        
        /// <summary>
        /// Drops rows where both the event and the value are missing; m and n count the events and
        /// values kept. Returns true when there are more values than events. In that case the
        /// values beyond the events stay uncorrected.
        /// </summary>
        public static bool _Clean_Time_Series_Data(
            double[]  Events,
            double[]  Values, 
          out int     m, 
          out double[]  EventVec, 
          out int     n, 
          out double[]  ValueVec)
        {
            // temp_Events and temp_Values are masks, not copies. An entry is NaN when the input is
            // missing and 0 otherwise, and the outputs copy the raw inputs. A kept row whose event
            // or value is missing on one side keeps that raw value.
            int i = 0, ii = 0;
            bool Uncorrected_Missing_Values = false;
            int nn = Values.Length, mm = Events.Length;
            double[] temp_Events = new double[mm];
            double[] temp_Values = new double[nn];
            m = mm;
            n = nn;
            for (i = 0; i < mm; i++)
            {
                if (double.IsNaN(Events[i]) || double.IsInfinity(Events[i]) || Events[i] >= 1.0E+31)
                {
                    temp_Events[i] = double.NaN;
                }
            }
            for (i = 0; i < nn; i++)
            {
                if (double.IsNaN(Values[i]) || double.IsInfinity(Values[i]) || Values[i] >= 1.0E+31)
                {
                    temp_Values[i] = double.NaN;
                }
            }

            // Rows are dropped only where both arrays have an entry, that is, the first min(nn,
            // mm) rows. Example: 4 events, 3 values, row 1 missing on both sides gives m = 3 and n
            // = 2.
            if (nn <= mm)
            {
                for (i = 0; i < nn; i++)
                {
                    if (double.IsNaN(temp_Events[i]) && double.IsNaN(temp_Values[i]))
                    {
                        n--;
                        m--;
                    }
                }
            }
            else
            {
                Uncorrected_Missing_Values = true;
                for (i = 0; i < mm; i++)
                {
                    if (double.IsNaN(temp_Events[i]) && double.IsNaN(temp_Values[i]))
                    {
                        n--;
                        m--;
                    }
                }
            }

            EventVec = new double[m];
            ValueVec = new double[n];
            // Continuing the example, i = 0 and i = 2 are copied, giving EventVec [E0, E2] and
            // ValueVec [V0, V2]. The loop below then appends E3. The i < mm guard lets value rows
            // past the last event be kept, and the ii < m test stops event writes once the events
            // run out.
            for (i = 0; i < nn && ii < n; i++ )
            {
                if (!(i < mm && double.IsNaN(temp_Events[i]) && double.IsNaN(temp_Values[i])))
                {
                    if(ii < m) EventVec[ii] = Events[i];
                    ValueVec[ii] = Values[i];
                    ii++;
                }
            }
            for (i = nn; i < mm && ii < m; i++)
            {
                EventVec[ii] = Events[i];
                ii++;
            }
            
            return Uncorrected_Missing_Values;
        }

        /// <summary>
        /// Same cleaning as the overload above. It also keeps the group label of each retained
        /// value row, so GroupVector must be at least as long as Values.
        /// </summary>
        public static bool _Clean_Time_Series_Data(
            double[]   Events,
            double[]   Values, 
            string[]   GroupVector,
          out int     m, 
          out double[]  EventVec, 
          out int     n, 
          out double[]  ValueVec,
          out string[] GroupVec)
        {
            int i = 0, ii = 0;
            bool Uncorrected_Missing_Values = false;
            int nn = Values.Length, mm = Events.Length;
            double[] temp_Events = new double[mm];
            double[] temp_Values = new double[nn];
            m = mm;
            n = nn;
            for (i = 0; i < mm; i++)
            {
                if (double.IsNaN(Events[i]) || double.IsInfinity(Events[i]) || Events[i] >= 1.0E+31)
                {
                    temp_Events[i] = double.NaN;
                }
            }
            for (i = 0; i < nn; i++)
            {
                if (double.IsNaN(Values[i]) || double.IsInfinity(Values[i]) || Values[i] >= 1.0E+31)
                {
                    temp_Values[i] = double.NaN;
                }
            }

            if (nn <= mm)
            {
                for (i = 0; i < nn; i++)
                {
                    if (double.IsNaN(temp_Events[i]) && double.IsNaN(temp_Values[i]))
                    {
                        n--;
                        m--;
                    }
                }
            }
            else
            {
                Uncorrected_Missing_Values = true;
                for (i = 0; i < mm; i++)
                {
                    if (double.IsNaN(temp_Events[i]) && double.IsNaN(temp_Values[i]))
                    {
                        n--;
                        m--;
                    }
                }
            }

            EventVec = new double[m];
            ValueVec = new double[n];
            GroupVec = new string[n];
            for (i = 0; i < nn && ii < n; i++ )
            {
                if (!(i < mm && double.IsNaN(temp_Events[i]) && double.IsNaN(temp_Values[i])))
                {
                    if(ii < m) EventVec[ii] = Events[i];
                    ValueVec[ii] = Values[i];
                    GroupVec[ii] = GroupVector[i];
                    ii++;
                }
            }
            for (i = nn; i < mm && ii < m; i++)
            {
                EventVec[ii] = Events[i];
                ii++;
            }
            
            return Uncorrected_Missing_Values;
        }

        /// <summary>
        /// Builds evenly spaced events from StartVal by repeatedly adding StepVal, then drops every
        /// row whose value is NaN. Values of 1.0E+31 or infinity are not dropped here. Example: N =
        /// 4, StartVal 10, StepVal 0.5 gives events 10, 10.5, 11, 11.5, and values [1, NaN, 3, 4]
        /// leave EventVec [10, 11, 11.5]. N must be at least 1, and Values must hold at least N
        /// entries.
        /// </summary>
        public static void _Build_Clean_Time_Series_Data(
                         int      N, 
                     double  StartVal, 
                     double   StepVal, 
                   double[]      Values, 
            out int        n,
            out double[]     EventVec, 
            out double[]     ValueVec)
        {
            int i=0, ii=0;
            double[] temp_Event = new double[N];
            // Each event is the previous one plus the step, so rounding error builds up over long
            // series, unlike computing StartVal + i * StepVal.
            temp_Event[0] = StartVal;
            for (i = 1; i < N; i++)
            {
                temp_Event[i] = temp_Event[i-1] + StepVal;
            }

            n = 0;
            for (i = 0; i < N; i++)
            {
                if(!double.IsNaN(Values[i]))
                {
                    n++;
                }
            }

            EventVec = new double[n];
            ValueVec = new double[n];
            for (i = 0; i < N; i++)
            {
                if(!double.IsNaN(Values[i]))
                {
                    EventVec[ii] = temp_Event[i];
                    ValueVec[ii] = Values[i];
                    ii++;
                }
            }
        }

        /// <summary>
        /// Keeps the valid values and gives each one its 1-based position in the input as a numeric
        /// event. Example: [5, NaN, 7] gives CleanValueVector [5, 7] and NewEventVector [1, 3].
        /// </summary>
        public static void _TimeSeriesCleanedDataNewEventVector(double[] ValueVector, out int n, out double[] CleanValueVector, out double[] NewEventVector)
        {
            int i, ii = 0, nn = ValueVector.Length;
            n = 0;
            for (i = 0; i < nn; i++)
            {
                if( !double.IsNaN(ValueVector[i]) && !double.IsInfinity(ValueVector[i]) && ValueVector[i] < 1.0E+31 ) n++;
            }
            CleanValueVector = new double[n];
            NewEventVector   = new double[n];

            for (i = 0; i < nn; i++)
            {
                if( !double.IsNaN(ValueVector[i]) && !double.IsInfinity(ValueVector[i]) && ValueVector[i] < 1.0E+31 )
                {
                    CleanValueVector[ii] = ValueVector[i];
                    NewEventVector[ii]   = i+1;
                    ii++;
                }
            }
        }
    }
}
