/*
 * Static helpers that turn raw numeric and group columns into arrays ready for plotting: histogram
 * bin edges and counts, boxplot summaries and outliers, scatterplot layer and group vectors with
 * their colors, fitted curve points and the outline of a conic ellipse. The histogram helpers
 * share one flow. get_Histo_Max_Bin_Array finds the common range and right bin edges.
 * get_Histo_X_Array and get_Histo_Y_Arrays build on those edges, and get_Histo_Y_Maximum reads the
 * counts. The layer helpers share a contract: a cut-point vector ending in double.MaxValue becomes
 * "Layer k" strings through get_Derived_Group_Vector, and those strings feed get_Legend_Vector,
 * get_Group_Legend_Integer_Vector and Get_Marker_Color. Values at or above 1.0e31 count as missing
 * in the histogram and boxplot range helpers, and NaN makes several methods return null.
 */
using System;
using System.Collections;
using System.Drawing;
namespace ProLib
{
	/// <summary>
	/// Holds no fields, so every member is static and calls share no state; results pass between
	/// methods only through arguments and out parameters.
	/// </summary>
	public class GraphLib
	{
	#region Workers

		//////////////////////////////////////////////////////////////////////////////
		// returns the minimum number
		public static int Minimum(int Xdata_Length, int Ydata_Length)
		{
			// On a tie the second argument is returned, which is the same value; for example
			// Minimum(5, 3) returns 3.
			if(Xdata_Length >= Ydata_Length)
				return Ydata_Length;
			return Xdata_Length;
		}

		//////////////////////////////////////////////////////////////////////////////
		// returns the minimum of three numbers
		public static int Minimum(int nx, int ny, int nn)
		{
			// Starts from nx and replaces it only when a later value is strictly smaller; for
			// example (4, 2, 7) gives 2.
			int min = nx;
			if(ny < nx)
				min = ny;			
			if(nn < min)
				min = nn;			
			return min;
		}

		//////////////////////////////////////////////////////////////////////////////
		// extracts positive predictors based on ROS array and cleans detects
		// due to the fact that NROS and ND_NROS methods require positive values
		public static void CleanNROS(double[] NROS_Array, double[] NROS_Detects, out double[] PositiveArray, out double[] CleanedDetects)
		{
			int n, index;
			// Only the overlapping prefix of the two arrays is read, so extra entries in the
			// longer array are ignored.
			int sample_size = Minimum(NROS_Array.Length,NROS_Detects.Length);
			index = 0;
			// The first pass counts strictly positive predictors so both outputs can be sized
			// exactly; zero, negatives and NaN (whose comparison is false) are all dropped.
			for(n = 0;n < sample_size;n++)
			{
				if(NROS_Array[n] > 0.0)
					index++;
			}

			// place the positive predictors into the new array
			PositiveArray = new double[index];
			CleanedDetects = new double[index];
			index = 0;
			// The second pass copies matching pairs in their original order; for example NROS {2,
			// -1, 0, 5} with detects {1, 0, 1, 0} gives {2, 5} and {1, 0}.
			for(n = 0;n < sample_size;n++)
			{
				if(NROS_Array[n] > 0.0)
				{
					PositiveArray[index] = NROS_Array[n];
					CleanedDetects[index] = NROS_Detects[n];
					index++;
				}
			}
		}

		//////////////////////////////////////////////////////////////////////////////
		// arranges the BestDataValue and BoxPlotArray for WND_BoxPlot method
		// arranges the data; where there are detects (non-detects == 1) the
		// observed value is used; otherwise the original observed value is used
		public static double[] get_WND_BoxPlot_Array(int n, double[] data, double[] detects)
		{
			// get the data matrix with the non_detects
			int index = 0;
			// Working copies of the first n entries keep the caller's arrays from being rearranged
			// by the sort; n must not exceed either input length.
			double[] temp1 = new double[n];
			double[] temp2 = new double[n];
			double[] boxArray = new double[n];
			index = 0;
			// A NaN in either array at any index below n stops the copy and the method returns
			// null.
			while(index < n)
			{
				// store the BestDataValue vector
				if(Double.IsNaN(data[index]))
					return null;
				temp1[index] = data[index];

				// store the vector for sorting
				if(Double.IsNaN(detects[index]))
					return null;
				temp2[index] = detects[index];
				
				index++;
			}

			// sort the data array using the detect array
			Sort.dualsort(0,n-1,temp1,temp2);

			// copy into a new array
			index = 0;
			// The result is a fresh array holding temp1 after the sort; the detect copy is
			// discarded.
			while(index < n)
			{
				boxArray[index] = temp1[index];
				index++;
			}

			return boxArray;
		}

		//////////////////////////////////////////////////////////////////////////////
		// extracts the avlid unique values from the group column
		public static string[] get_Ordered_Group_Items(string[] group_column)
		{
			// The sort is given the inclusive index range 0..Length-1, so the unique items from
			// get_Group_Items are ordered in place before being returned.
			if(group_column == null)
				return null;
			string[] items = get_Group_Items(group_column);
			int total_items = items.Length;
			Sort.StringVectorSort(items,0,total_items-1);
			return items;
		}

		//////////////////////////////////////////////////////////////////////////////
		// extracts the avlid unique values from the group column
		public static string[] get_Group_Items(string[] group_column)
		{
			// The result lists each distinct value once, in first-seen order; for example {"b",
			// "a", "b"} gives {"b", "a"}.
			if(group_column == null)
				return null;
			int i, j;
			// total_items starts at 1 because temp_items is seeded with the first entry, so the
			// loop finds that entry already present at i = 0.
			int total_items = 1;
			int sample_size = group_column.Length;
			if(sample_size < 1)
				return null;

			// build the group list from the data
			bool found;
			string buffer;
			// Sized to the input length, which is the most distinct values possible; the used
			// prefix is copied out at the end.
			string[] temp_items = new string[sample_size];
			temp_items[0] = group_column[0];
			for(i = 0;i < sample_size;i++)
			{
				found = false;
				buffer = group_column[i];
				// String == compares by value and is case-sensitive, and two null entries match
				// each other; the scan does not stop at the first match.
				for(j = 0;j < total_items;j++)
				{
					if(buffer == temp_items[j])
						found = true;
				}
				if(!found)
					temp_items[total_items++] = buffer;
			}

			// build the actual array
			string[] items = new string[total_items];
			// Copies only the filled prefix so the returned array has no trailing null slots.
			for(i = 0;i < total_items;i++)
			{
				items[i] = temp_items[i];
			}
			return items;
		}

		//////////////////////////////////////////////////////////////////////////////
		// extracts the array for this group
		public static double[] get_Array_For_Group(string group, string[] group_column, double[] dataArray)
		{
			// Two passes, one to count rows whose group equals the requested one and one to copy
			// their values, so the result keeps row order and is empty when the group is absent.
			int i, counter = 0;
			int sample_size = group_column.Length;
			// Group and data columns must have the same length; otherwise null is returned rather
			// than pairing mismatched rows.
			if(sample_size != dataArray.Length)
				return null;
			for(i = 0;i < sample_size;i++)
			{
				if(group == group_column[i])
					counter++;
			}
			int index = 0;
			double[] temp = new double[counter];
			for(i = 0;i < sample_size;i++)
			{
				if(group == group_column[i])
					temp[index++] = dataArray[i];
			}
			return temp;
		}

		//////////////////////////////////////////////////////////////////////////////
		// extracts the group mean positions for the graphic
		public static void Group_Mean_Position(string group, string[] groupVector, double[] Xdata, double[] Ydata,
			out double X, out double Y)
		{
			// Both coordinates are filtered with the same group column, so X and Y hold the values
			// of the same rows and their means give the group's plotted centre.
			double[] X_Values = get_Array_For_Group(group,groupVector,Xdata);
			double[] Y_Values = get_Array_For_Group(group,groupVector,Ydata);
			X = GStat.calc_Mean(X_Values.Length,X_Values);
			Y = GStat.calc_Mean(Y_Values.Length,Y_Values);
		}

		//////////////////////////////////////////////////////////////////////////////
		// calculates the min, max and then fills the bin array and bin
		// vector for the histogram based on the data arrays passed in			
		public static void get_Histo_Max_Bin_Array(int nBins,  object[] objDataArray, out double min, out double max, 
			out double[] binArray)
		{
			// Starting at the opposite extremes lets the first valid value replace both; if every
			// value is missing, min stays double.MaxValue and max stays double.MinValue.
			min = double.MaxValue;
			max = double.MinValue;
			int i, j;
			for(i = 0;i < objDataArray.Length;i++)
			{
				double[] array = (double[])objDataArray[i];
				for(j = 0;j < array.Length;j++)
				{
					// Values at or above 1.0e31 are treated as missing and do not set the range.
					if(array[j] >= 1.0e31)
						continue;
					// NaN fails both comparisons, so it never moves the range.
					if(array[j] > max)
						max = array[j];
					if(array[j] < min)
						min = array[j];
				}
			}
			// binArray[i] is the right edge of bin i; for example min 0, max 10 and nBins 4 give a
			// width of 2.5 and edges 2.5, 5, 7.5, 10, so the last edge equals the maximum.
			double val = max - min;
			double delta = val / nBins;
			binArray = new double[nBins];
			for(i = 0;i < nBins;i++)
			{
				binArray[i] = min + delta * (i + 1);
			}
		}

		//////////////////////////////////////////////////////////////////////////////
		// calculates the arrays that go on the X-axis for the histogram
		public static double[] get_Histo_X_Array(int nBins, object[] objDataArray)
		{
			int i;
			double min;
			double max;
			double[] binArray;
			get_Histo_Max_Bin_Array(nBins,objDataArray,out min, out max, out binArray);
			// The width is recomputed the same way, and moving each right edge back by half a
			// width gives bin centres; the example above becomes 1.25, 3.75, 6.25, 8.75.
			double val = max - min;
			double delta = val / nBins;
			double plus = delta / 2.0;
			for(i = 0;i < nBins;i++)
			{
				binArray[i] -= plus;
			}
			return binArray;
		}

		//////////////////////////////////////////////////////////////////////////////
		// calculates the arrays that go on the Y-axis
		public static object[] get_Histo_Y_Arrays(int nBins, object[] objDataArray)
		{
			int i, j, k;
			int total_objects = objDataArray.Length;
			// One count buffer is reused for every dataset and cleared each time, so each
			// dataset's counts are copied into their own yval array before the next dataset
			// starts.
			int[] temp_Y_array = new int[nBins];
			double min;
			double max;
			double[] binArray;
			double[] dataValues;
			object[] objYArray = new object[total_objects];
			// The edges come from all datasets combined, so every dataset is counted against the
			// same bins and the bars line up.
			get_Histo_Max_Bin_Array(nBins,objDataArray,out min, out max, out binArray);
			for(i = 0;i < total_objects;i++)
			{
				dataValues = (double[])objDataArray[i];
				for(j = 0;j < nBins;j++)
				{
					temp_Y_array[j] = 0;
				}
				// Missing values at or above 1.0e31 are skipped; NaN is also never counted,
				// because comparing any edge with NaN is false.
				for(j = 0;j < dataValues.Length;j++)
				{
					if(dataValues[j] < 1.0e31)
					{
						for(k = 0;k < nBins;k++)
						{
							// Each value goes into the first bin whose right edge is at least the
							// value; with edges 2.5, 5, 7.5, 10 the value 5 lands in the second
							// bin and 0 in the first, and a value above every edge is not counted.
							if(binArray[k] >= dataValues[j])
							{
								temp_Y_array[k]++;
								break;
							}
						}
					}
				}
				// store actual values
				int[] yval = new int[nBins];
				for(j = 0;j < nBins;j++)
				{
					yval[j] = temp_Y_array[j];
				}
				objYArray[i] = yval;
			}
			return objYArray;
		}

		//////////////////////////////////////////////////////////////////////////////
		// finds the maximum count in the Y-axis arrays
		public static int get_Histo_Y_Maximum(int nBins, object[] Histo_Y_Arrays)
		{
			// Starting at zero means a set of all-empty bins yields 0; only the first nBins
			// entries of each count array are read.
			int i, j;
			int max = 0;
			for(i = 0;i < Histo_Y_Arrays.Length;i++)
			{
				int[] array = (int[])Histo_Y_Arrays[i];
				for(j = 0;j < nBins;j++)
				{
					if(array[j] > max)
						max = array[j];
				}
			}
			return max;
		}
		#endregion		
	
		//////////////////////////////////////////////////////////////////////////////
		// returns an array without the no-valid flags NaN or inf, etc.
		//////////////////////////////////////////////////////////////////////////////
		public static double[] get_Dataset(object objData)
		{
			// objData must be a double[] or the cast throws; the first pass counts entries that
			// are neither NaN nor at or above 1.0e31, so positive infinity is dropped and negative
			// infinity is kept.
			int i, j;
			int total_observations = 0;
			double[] temparray = (double[])objData;
			for(i = 0;i < temparray.Length;i++)
			{
				if(!Double.IsNaN(temparray[i]) && temparray[i] < 1.0e31)
					total_observations++;
			}

			// now pack the dataset
			double[] dataset = new double[total_observations];
			i = j = 0;
			// The second pass applies the same test, so the packed array is filled exactly and
			// keeps the original order.
			for(i = 0;i < temparray.Length;i++)
			{
				if(!Double.IsNaN(temparray[i]) && temparray[i] < 1.0e31)
					dataset[j++] = temparray[i];
			}
			return dataset;
		}

		//////////////////////////////////////////////////////////////////////////////
		// sorts the dataset into ascending order
		internal static double[] get_Ordered_Data(int n, double [] data)
		{
			// Sorting a copy of the first n values leaves the caller's array in its original
			// order.
			int i;
			double[] ordered_Data = new double[n];
			for(i = 0;i < n;i++)
				ordered_Data[i] = data[i];
			bobsort(ordered_Data,0,n - 1);
			return ordered_Data;
		}

		//////////////////////////////////////////////////////////////////////////////
		// recursive quicksort adapted from C++ code
		internal static void bobsort(double[] x, int left, int right)
 		{
			// Ranges of zero or one element end the recursion.
			if(left >= right)
				return;                           // trivial range, no action needed
			// The middle element is swapped to the left end and used as the pivot, which avoids
			// the worst case on already sorted input.
			swap(x, left, (left + right) / 2);          // initial splitting element

			// last marks the end of the region holding values smaller than the pivot; values equal
			// to the pivot stay on the right.
			int last = left;                    // 1 element is already where it belongs
			for(int i = left + 1 ; i <= right ; i++)    // for each remaining element
				if(x[i] < x[left])                  // if it's less than splitting element
					swap(x, ++last, i);               // it goes to left region

			// Putting the pivot at last leaves it in its final place, so neither recursive call
			// includes it; for example {3, 1, 2} becomes {1, 3, 2}, pivot 1 stays put, and only
			// {3, 2} is sorted further.
			swap(x, left, last);                // partitioning element goes into place
			bobsort(x, left, last - 1);                  // recursive calls sort each region
			bobsort(x, last + 1, right);
		}

		//////////////////////////////////////////////////////////////////////////////
		// performs a swap operation between two items in an array			
		private static void swap(double [] x, int i, int j)
 		{
			double tmp = x[i];
			x[i] = x[j]; 
			x[j] = tmp;
		}

		//////////////////////////////////////////////////////////////////////////////
		// Return percentile value from ordered dataset.
		// p = [0,1] for 0% to 100%
		private static double calc_Percentile(int n, double p, double[] ordered_data)
		{
			// validate inputs
			if(n < 1)
				return Double.NaN;
			if(ordered_data == null)
				return Double.NaN;
			if(p < 0.0 || p > 1.0)
				return Double.NaN;
			double fractional;
			// The target position is p*(n-1) in the sorted data; for n = 5 and p = 0.25 it is
			// exactly 1.0, so ordered_data[1] is returned unchanged.
			double f2 = (p * (n - 1));
			int whole_index = (int)f2;
			int lower_index = (int)f2;
			fractional = (f2 - whole_index);
			// At p = 1 the position is n-1 with no fraction, so the interpolation below never
			// reads past the last element.
			if(fractional == 0.0)
				return ordered_data[lower_index];
						
			// interpolate if necessary
			return(ordered_data[lower_index] + (fractional * (ordered_data[lower_index + 1] - ordered_data[lower_index])));
		}

		//////////////////////////////////////////////////////////////////////////////
		// calculates the median value
		public static double calc_Median(int n, double[] ordered_Data)
		{
			// Odd n takes the middle element; even n averages the elements at n/2 and n/2-1, for
			// example indices 2 and 1 when n = 4. The input must already be sorted.
			double median = ordered_Data[(int)(n/2)];
			if(n % 2 == 0)
				median = (median + (ordered_Data[(int)(n/2) - 1])) / 2.0;
			return median;
		}
			
		//////////////////////////////////////////////////////////////////////////////
		// Get the 5-number Summary: min,whisker, q1,median,q3, whisker,max
		// an outlier is defined as 1.5 * (Q3 - Q1)
		public static void calc_Boxplot_Values(double[] dataset, out double Minimum, out double Low_Whisker,
			out double Q1, out double Median, out double Q3, out double High_Whisker, out double Maximum,
			out bool Outlier_Flag)
		{
			int n = dataset.Length;
			// Minimum, Maximum and the quartiles are all read from this sorted copy, so the
			// caller's dataset keeps its order.
			double[] ordered_data = get_Ordered_Data(n,dataset);
			Minimum = ordered_data[0];
			Q1 = calc_Percentile(n, .25, ordered_data);
			Median = calc_Median(n, ordered_data);
			Q3 = calc_Percentile(n, .75, ordered_data);
			Maximum = ordered_data[n - 1];
			// IQR here already holds 1.5 times the interquartile range, so Q1 - IQR and Q3 + IQR
			// are the outlier fences.
			double IQR = (Q3 - Q1) * 1.5;
			// Each whisker stops at its fence when data reach beyond it; for example Q1 = 2 and Q3
			// = 6 give fences -4 and 12, so a maximum of 15 sets the high whisker to 12.
			Low_Whisker = ((Minimum < (Q1 - IQR)) ? Q1 - IQR : Minimum);
			High_Whisker = ((Maximum > (Q3 + IQR)) ? Q3 + IQR : Maximum);
			// The flag is true only when some data extend beyond at least one fence.
			Outlier_Flag = ((Minimum < Low_Whisker) || (Maximum > High_Whisker));
		}

		//////////////////////////////////////////////////////////////////////////////
		// Get the outlier dataset. an outlier is defined as 1.5 * (Q3 - Q1)
		public static double[] get_Boxplot_Outlier_Values(double[] dataset)
		{
			int i, j;
			int nOutliers = 0;
			int total_observations = dataset.Length;
			bool Outlier_Flag;
			double minimum, low_whisker, q1,median, q3, high_whisker, maximum;
			// Recomputes the whiskers from the same rule calc_Boxplot_Values uses, so the outliers
			// match what the boxplot draws.
			calc_Boxplot_Values(dataset,out minimum, out low_whisker,
				out q1, out median, out q3,
				out high_whisker, out maximum,
				out Outlier_Flag);
			// Counts values strictly outside the whiskers to size the result array.
			for(i = 0;i < total_observations;i++)
			{
				if(dataset[i] < low_whisker || dataset[i] > high_whisker)
					nOutliers++;
			}

			// early return value if no outliers exist
			if(!Outlier_Flag)
				return null;

			// now pack the dataset
			double[] OutlierVector = new double[nOutliers];
			// Outliers are packed in their original dataset order using the same test as the
			// count, so every slot is filled.
			i = j = 0;
			for(i = 0;i < total_observations;i++)
			{
				if(dataset[i] < low_whisker || dataset[i] > high_whisker)
					OutlierVector[j++] = dataset[i];
			}
			return OutlierVector;
		}

		//////////////////////////////////////////////////////////////////////////////
		// calculates the min and max values for setting the Yaxis range for boxplot
		public static void calc_Boxplot_Yaxis_Range(object [] objDataArray,
			out double min, out double max)
		{										
			int i;
			// The same extreme starting values as the histogram range apply, and any values at or
			// above 1.0e31 are left out of the axis range.
			min = double.MaxValue;
			max = double.MinValue;
			for(i = 0;i < objDataArray.Length;i++)
			{
				int j;
				int nData;
				double[] dataArray;
				dataArray = (double[])objDataArray[i];
				nData = dataArray.Length;
				for(j = 0;j < nData;j++)
				{
					if(dataArray[j] < 1.0e31)
					{
						if(min > dataArray[j])
							min = dataArray[j];
						if(max < dataArray[j])
							max = dataArray[j];
					}
				}
			}
		}

		//////////////////////////////////////////////////////////////////////////////
		// calculates the detect-only array with group column
		public static string[] get_Detect_Only_Group_Vector(int n, double[] detects,
			string[] Group_Column)
		{
			// The group column must hold at least n entries, or there is no group for each row
			// checked.
			if(Group_Column == null || Group_Column.Length < n)
				return null;
			int i;
			int index = 0;
			// The output is sized by NDStat.get_Detect_Count over the same n rows.
			int total_detects = NDStat.get_Detect_Count(n,detects);
			string[] new_Group_Column = new string[total_detects];
			for(i = 0;i < n;i++)
			{
				// Only a detect flag exactly equal to 1.0 keeps the row's group label, so the
				// groups stay aligned with a detect-only data array in row order.
				if(detects[i] == 1.0)
				{
					new_Group_Column[index] = Group_Column[i];
					index++;
				}
			}
			return new_Group_Column;
		}

		//////////////////////////////////////////////////////////////////////////////
		// calculates the plot points of the contour ellipse described by the
		// conic coefficients and the Y limits held in the CE vector
		//////////////////////////////////////////////////////////////////////////////
		public static void Contour_Ellipse_Plot_Points(double[] CE_Vec, out double[] Xvals, out double[] Yvals)
		{
			int i, total_points, upper_index, lower_index, steps;
			double quadA, quadB, quadC, Y, discriminant, lowY, highY, step;
			// Indices 0 to 5 hold the conic coefficients of A x² + B xy + C y² + D x + E y + F =
			// 0, and indices 6 to 8 hold the minimum, centre and maximum Y.
			double coef_XX = CE_Vec[0];
			double coef_XY = CE_Vec[1];
			double coef_YY = CE_Vec[2];
			double coef_X = CE_Vec[3];
			double coef_Y = CE_Vec[4];
			double constant = CE_Vec[5];
			double minY = CE_Vec[6];
			double centerY = CE_Vec[7];
			double maxY = CE_Vec[8];
			// Both buffers are prefilled with NaN so that slots the sweep never writes can be
			// dropped when packing.
			double[] tempX = new double[2000];
			double[] tempY = new double[2000];
			for(i = 0;i < 2000;i++)
			{
				tempX[i] = Double.NaN;
				tempY[i] = Double.NaN;
			}

			// search downward from the center for the lower Y limit
			steps = 0;
			Y = centerY;
			step = (maxY - minY) / 20.0;
			do
			{
				steps++;
				Y -= step;
				// For a fixed Y the conic is quadratic in X with a = A, b = D + B*Y and c = C*Y² +
				// E*Y + F.
				quadA = coef_XX;
				quadB = coef_X + coef_XY * Y;
				quadC = coef_YY * Y * Y + coef_Y * Y + constant;
				discriminant = quadB * quadB - 4.0 * quadA * quadC;
			} while(discriminant > 0.0);
			// One step is added below the point found; if the first step already failed, the bound
			// falls back to two steps below minY.
			lowY = Y - step;
			if(steps < 2)
				lowY = minY - 2.0 * step;

			// search upward from the center for the upper Y limit
			steps = 0;
			Y = centerY;
			do
			{
				steps++;
				Y += step;
				quadA = coef_XX;
				quadB = coef_X + coef_XY * Y;
				quadC = coef_YY * Y * Y + coef_Y * Y + constant;
				discriminant = quadB * quadB - 4.0 * quadA * quadC;
			} while(discriminant > 0.0);
			highY = Y + step;
			if(steps < 2)
				highY = maxY + 2.0 * step;

			// sweep the Y range and solve for the X roots
			upper_index = 0;
			lower_index = 1999;
			Y = lowY;
			step = (highY - lowY) / 999.0;
			do
			{
				Y += step;
				quadA = coef_XX;
				quadB = coef_X + coef_XY * Y;
				quadC = coef_YY * Y * Y + coef_Y * Y + constant;
				discriminant = quadB * quadB - 4.0 * quadA * quadC;
				// Only a negative discriminant gives no real X, so those Y values add no point.
				if(!(discriminant < 0.0))
				{
					if(discriminant == 0.0)
					{
						// A tangent point has a single root and is stored only on the upper side.
						tempY[upper_index] = Y;
						tempX[upper_index] = -quadB / (2.0 * quadA);
						upper_index++;
					}
					else
					{
						// The +sqrt root fills from index 0 upward and the -sqrt root fills from
						// 1999 downward, so after packing the points run up one side and back down
						// the other, giving an ordered outline.
						tempY[upper_index] = Y;
						tempX[upper_index] = (-quadB + Math.Sqrt(discriminant)) / (2.0 * quadA);
						tempY[lower_index] = Y;
						tempX[lower_index] = (-quadB - Math.Sqrt(discriminant)) / (2.0 * quadA);
						upper_index++;
						lower_index--;
					}
				}
			} while(Y < highY);

			// pack the valid points
			total_points = 0;
			for(i = 0;i < 2000;i++)
			{
				if(!Double.IsNaN(tempX[i]) && !Double.IsNaN(tempY[i]))
				{
					tempY[total_points] = tempY[i];
					tempX[total_points] = tempX[i];
					total_points++;
				}
			}

			// close the curve with the first two points
			Xvals = new double[total_points + 2];
			Yvals = new double[total_points + 2];
			for(i = 0;i < total_points;i++)
			{
				Yvals[i] = tempY[i];
				Xvals[i] = tempX[i];
			}
			Yvals[total_points] = tempY[0];
			Xvals[total_points] = tempX[0];
			Yvals[total_points + 1] = tempY[1];
			Xvals[total_points + 1] = tempX[1];
		}

		//////////////////////////////////////////////////////////////////////////////
		// calculates the bestfit quadratic model
		//////////////////////////////////////////////////////////////////////////////
		public static void Fit_Quadratic_Curve_Line_To_Graph(double minDataX, double maxDataX,
			double minScreenY, double maxScreenY, double FirstCoef, 
			double SecondCoef, double Constant, out double[] X_Vals, out double[] Y_Vals,
			out bool OutRange)
		{
			int i;
			double Xdata;
			double Ydata;
			// x_Step divides the span by 399, so 400 points run from minDataX to maxDataX
			// inclusive; a span of 0 to 399 gives a step of 1.
			double x_Range = maxDataX - minDataX;
			double x_Step = x_Range / 399.0;
			OutRange = false;
			X_Vals = new double[400];
			Y_Vals = new double[400];
			for(i = 0;i < 400;i++)
			{
				X_Vals[i] = Xdata = minDataX + i * x_Step;
				Y_Vals[i] = Ydata = FirstCoef * Xdata * Xdata + SecondCoef * Xdata + Constant;
				// OutRange is set when any point leaves the screen Y range, but every point is
				// still returned.
				if(Ydata < minScreenY)
					OutRange = true;
				if(Ydata > maxScreenY)
					OutRange = true;
			}
		}

		//////////////////////////////////////////////////////////////////////////////
		// calculates the bestfit cubic model
		//////////////////////////////////////////////////////////////////////////////
		public static void Fit_Cubic_Curve_Line_To_Graph(double minDataX, double maxDataX,
			double minScreenY, double maxScreenY, double FirstCoef, 
			double SecondCoef, double ThirdCoef, double Constant, out double[] X_Vals, out double[] Y_Vals, 
			out bool OutRange)
		{
			int i;
			double Xdata;
			double Ydata;
			// The same 400-point sampling as the quadratic version, evaluated with the cubic
			// polynomial.
			double x_Range = maxDataX - minDataX;
			double x_Step = x_Range / 399.0;
			OutRange = false;
			X_Vals = new double[400];
			Y_Vals = new double[400];
			for(i = 0;i < 400;i++)
			{
				X_Vals[i] = Xdata = minDataX + i * x_Step;
				Y_Vals[i] = Ydata = FirstCoef * Xdata * Xdata * Xdata + 
					SecondCoef * Xdata * Xdata + ThirdCoef * Xdata +
					Constant;
				// Any point above or below the screen Y limits sets OutRange; the arrays are
				// filled in full either way.
				if(Ydata < minScreenY)
					OutRange = true;
				if(Ydata > maxScreenY)
					OutRange = true;
			}
		}

		//////////////////////////////////////////////////////////////////////////////
		// creates an Array object to send the data to the scatterplot and fitline
		//////////////////////////////////////////////////////////////////////////////
		public static ArrayList get_ArrayList(ArrayList analysisStudyList)
		{
			ArrayList dataArrayList;
			dataArrayList = new ArrayList();
			return dataArrayList;
		}

		//////////////////////////////////////////////////////////////////////////////
		// calculates the fitted line and returns minimum and maximum points and
		// and values for the graphic.		
		public static void Fit_Line_To_Data(int n,double MinX, double MaxX, double MinY,
			double MaxY, double slope, double intercept, double[] Xvec,
			out double XX1, out double XX2, out double YY1, out double YY2)
		{
			// The line is drawn between the smallest and largest X among the first n entries; for
			// example slope 2, intercept 1 and X from 0 to 5 give the points (0, 1) and (5, 11).
			XX1 = GStat.calc_Minimum(n,Xvec);
			XX2 = GStat.calc_Maximum(n,Xvec);
			YY1 = (slope * XX1) + intercept;
			YY2 = (slope * XX2) + intercept;
		}

		//////////////////////////////////////////////////////////////////////////////
		// determines the G vector for the BestDataValue creating an Equal
		// distribution outcome.  n = 15 and nBins = 4 would create a G vector with 
		// values of 4 and 15.  n = 10 and nBins = 4 would yield 2, 3 and 10.
		public static string[] get_Equal_Distribution_Group_Vector(int n, int number_bins,
			double[] data, out double[] valVec)
		{
			int i;
			// Integer division sets how many sorted values each layer holds; for example n = 10
			// and 4 bins gives 2.
			int number_per_bin = (int)(n / number_bins);
			double[] temp;
			// valVec is allocated before the null checks, so the out parameter is assigned even
			// when null is returned.
			valVec = new double[number_bins];

			// no information check
			if(data == null)
				return null;

			// now create the new dataset
			temp = new double[n];
			for(i = 0;i < n;i++)
			{
				// A NaN in any of the first n values abandons the grouping and returns null.
				if(Double.IsNaN(data[i]))
					return null;
				temp[i] =data[i];
			}

			// sort the data from max to min
			try
			{
				Sort.bobsort(temp,0,n-1);
				// Cut point i is the sorted value at position (i+1)*number_per_bin; with n = 10
				// and 4 bins that is positions 2, 4 and 6.
				for(i = 0;i < number_bins - 1;i++)
				{
					valVec[i] = temp[((i + 1) * number_per_bin)];
				}
			}
			catch
			{
				// force a positive array
				temp = MatVec.get_Positive_Vector(n,data);
				Sort.bobsort(temp,0,temp.Length-1);
				valVec[0] = 0.00001;
				number_per_bin = (int)(temp.Length / number_bins);
				for(i = 1;i < number_bins - 1;i++)
				{
					valVec[i] = temp[((i + 1) * number_per_bin)];
				}
			}
			// The last cut is double.MaxValue so every finite value falls in some layer.
			valVec[number_bins - 1] = double.MaxValue;
			// Layers are assigned to the original data, not to the sorted or positive copies.
			return get_Derived_Group_Vector(n,valVec,data);
		}

		//////////////////////////////////////////////////////////////////////////////
		// determines the G vector for the BestDataValue creating a Custom
		// distribution outcome.  default: n = 15 and val = 3.45 and 2.56 would create a G vector with 
		// values of 3.45, 2.56, and max value.
		public static string[] get_Custom_Distribution_Group_Vector(int n, int number_bins,
			double val_1, double val_2, double val_3, double val_4, double val_5,
			double val_6, double val_7, double[] data, out double[] valVec)
		{
			// Only 2 to 8 bins are supported; the first bins-1 user values become the cut points,
			// followed by double.MaxValue.
			valVec = new double[number_bins];		
						
			// set the default values to above the maximum in case limits are left to the end
			switch(number_bins)
			{
				case 2:
					valVec[0] = val_1;
					valVec[1] = double.MaxValue;
					break;

				case 3:
					valVec[0] = val_1;
					valVec[1] = val_2;
					valVec[2] = double.MaxValue;
					break;

				case 4:
					valVec[0] = val_1;
					valVec[1] = val_2;
					valVec[2] = val_3;
					valVec[3] = double.MaxValue;
					break;

				case 5:
					valVec[0] = val_1;
					valVec[1] = val_2;
					valVec[2] = val_3;
					valVec[3] = val_4;
					valVec[4] = double.MaxValue;
					break;

				case 6:
					valVec[0] = val_1;
					valVec[1] = val_2;
					valVec[2] = val_3;
					valVec[3] = val_4;
					valVec[4] = val_5;
					valVec[5] = double.MaxValue;
					break;

				case 7:
					valVec[0] = val_1;
					valVec[1] = val_2;
					valVec[2] = val_3;
					valVec[3] = val_4;
					valVec[4] = val_5;
					valVec[5] = val_6;
					valVec[6] = double.MaxValue;
					break;

				case 8:
					valVec[0] = val_1;
					valVec[1] = val_2;
					valVec[2] = val_3;
					valVec[3] = val_4;
					valVec[4] = val_5;
					valVec[5] = val_6;
					valVec[6] = val_7;
					valVec[7] = double.MaxValue;
					break;

				default:
					// Any other bin count leaves valVec null, and get_Derived_Group_Vector then
					// returns null.
					valVec = null;
					break;
			}
			// The layer search stops at the first cut at or above each value, so cut points need
			// to be ascending for the layers to be ordered.
			return get_Derived_Group_Vector(n,valVec,data);
		}

		//////////////////////////////////////////////////////////////////////////////
		// derives the group vector by sorting the dataset
		private static string[] get_Derived_Group_Vector(int n, double[] valVec, double[] data)
		{
			int i, j;

			// no information check
			if(valVec == null)
				return null;
			// number_bins includes the closing double.MaxValue cut.
			int number_bins = valVec.Length;
			// Entries for infinite values are left null, because the labelling below skips them.
			string[] buffer = new string[n];
			
			for(i = 0;i < n;i++)
			{
				// A NaN anywhere among the first n values drops the whole grouping.
				if(Double.IsNaN(data[i]))
					return null;
				
				double d = data[i];
				
				// make sure the number falls in an acceptable range
				if(!Double.IsInfinity(d))
				{
					j = 0;
					// j ends at the number of leading cuts strictly below the value, so a value
					// equal to a cut stays in the lower layer; with cuts {2, 5, MaxValue}, 1 and 2
					// become Layer 1, 3 becomes Layer 2 and 7 becomes Layer 3.
					for(;j <= number_bins && d > valVec[j];j++)
					{		
					}
					buffer[i] = "Layer " + (j+1).ToString();
				}
			}
			return buffer;
		}

		//////////////////////////////////////////////////////////////////////////////
		// derives the statistics for this layer
		private static void derive_Layer_Statistics(int n, double minVal,
			double maxVal, double[] data, out int count, out double mean,
			out double sd, out double p75)
		{
			int i;
			int index = 0;
			count = 0;
			// A single NaN sets every statistic to NaN and the count to zero.
			for(i = 0;i < n;i++)
			{
				if(Double.IsNaN(data[i]))
				{
					count = 0;
					mean = Double.NaN;
					sd = Double.NaN;
					p75 = Double.NaN;
					return;
				}			
				double d = data[i];
	
				// determine if the value is within this bounds
				if(d > minVal && d <= maxVal)
					count++;
			}
			// The second pass copies the in-layer values in data order for the statistics below.
			double[] temp = new double[count];
			for(i = 0;i < n;i++)
			{
				double d = data[i];
	
				// determine if the value is within this bounds
				if(d > minVal && d <= maxVal)
				{
					temp[index] = data[i];
					index++;
				}
			}
			mean = GStat.calc_Mean(count,temp);
			sd = GStat.calc_Standard_Deviation(count,mean,temp);
			p75 = GStat.calc_Percentile(count,.75,temp);
		}

		//////////////////////////////////////////////////////////////////////////////
		// derives the string vector
		public static string[] get_Legend_Vector(int n, double[] valVec, double[] data)
		{
			int count;
			// The legend has one "n =" line followed by five lines per layer (range, count, mean,
			// sd, Q3), so 2 bins give 11 strings and 8 bins give 41.
			int number_bins = valVec.Length;
			double mean;
			double sd;
			double p75;

			// derive the minimum and maximum values to make the first and last categories
			double min = GStat.calc_Minimum(n,data);
			double max = GStat.calc_Maximum(n,data);
			// A bin count outside 2 to 8 matches no case and leaves the result null.
			string[] buffer = null;
			switch(number_bins)
			{
				case 2:
					buffer = new string[11];
					buffer[0] = "n = " + n.ToString();
					// Double.MinValue is the most negative double, so the first layer takes every
					// value up to and including the first cut.
					derive_Layer_Statistics(n,Double.MinValue,valVec[0],data,out count,out mean,out sd,out p75);
					buffer[1] = Bottom_Layer_Label(min,valVec[0]);
					buffer[2] = "Layer 1 count = " + count.ToString();
					buffer[3] = "Layer 1 Mean = " + SForm.get_String(false,mean).Trim();
					buffer[4] = "Layer 1 Sd = " + SForm.get_String(false,sd).Trim();
					buffer[5] = "Layer 1 Q3 = " + SForm.get_String(false,p75).Trim();
					// The top layer runs from the last real cut to double.MaxValue, so the closing
					// double.MaxValue entry of valVec is never shown in a label.
					derive_Layer_Statistics(n,valVec[0],Double.MaxValue,data,out count,out mean,out sd,out p75);
					buffer[6] = Top_Layer_Label(valVec[0],max);
					buffer[7] = "Layer 2 count = " + count.ToString();
					buffer[8] = "Layer 2 Mean = " + SForm.get_String(false,mean).Trim();
					buffer[9] = "Layer 2 Sd = " + SForm.get_String(false,sd).Trim();
					buffer[10] = "Layer 2 Q3 = " + SForm.get_String(false,p75).Trim();
					break;

				// Each case repeats one pattern: a bottom layer, middle layers labelled "cut[i-1]
				// - cut[i]" from consecutive cuts, and a top layer.
				case 3:
					buffer = new string[16];
					buffer[0] = "n = " + n.ToString();
					derive_Layer_Statistics(n,Double.MinValue,valVec[0],data,out count,out mean,out sd,out p75);
					buffer[1] = Bottom_Layer_Label(min,valVec[0]);
					buffer[2] = "Layer 1 count = " + count.ToString();
					buffer[3] = "Layer 1 Mean = " + SForm.get_String(false,mean).Trim();
					buffer[4] = "Layer 1 Sd = " + SForm.get_String(false,sd).Trim();
					buffer[5] = "Layer 1 Q3 = " + SForm.get_String(false,p75).Trim();
					// Middle layers use consecutive cut points as their bounds, matching the
					// "Layer k" strings.
					derive_Layer_Statistics(n,valVec[0],valVec[1],data,out count,out mean,out sd,out p75);
					buffer[6] = SForm.get_String(false,valVec[0]).Trim() + " - " +
						SForm.get_String(false,valVec[1]).Trim();
					buffer[7] = "Layer 2 count = " + count.ToString();
					buffer[8] = "Layer 2 Mean = " + SForm.get_String(false,mean).Trim();
					buffer[9] = "Layer 2 Sd = " + SForm.get_String(false,sd).Trim();
					buffer[10] = "Layer 2 Q3 = " + SForm.get_String(false,p75).Trim();
					derive_Layer_Statistics(n,valVec[1],Double.MaxValue,data,out count,out mean,out sd,out p75);
					buffer[11] = Top_Layer_Label(valVec[1],max);
					buffer[12] = "Layer 3 count = " + count.ToString();
					buffer[13] = "Layer 3 Mean = " + SForm.get_String(false,mean).Trim();
					buffer[14] = "Layer 3 Sd = " + SForm.get_String(false,sd).Trim();
					buffer[15] = "Layer 3 Q3 = " + SForm.get_String(false,p75).Trim();
					break;


				case 4:
					buffer = new string[21];
					buffer[0] = "n = " + n.ToString();
					derive_Layer_Statistics(n,Double.MinValue,valVec[0],data,out count,out mean,out sd,out p75);
					buffer[1] = Bottom_Layer_Label(min,valVec[0]);
					buffer[2] = "Layer 1 count = " + count.ToString();
					buffer[3] = "Layer 1 Mean = " + SForm.get_String(false,mean).Trim();
					buffer[4] = "Layer 1 Sd = " + SForm.get_String(false,sd).Trim();
					buffer[5] = "Layer 1 Q3 = " + SForm.get_String(false,p75).Trim();
					derive_Layer_Statistics(n,valVec[0],valVec[1],data,out count,out mean,out sd,out p75);
					buffer[6] = SForm.get_String(false,valVec[0]).Trim() + " - " +
						SForm.get_String(false,valVec[1]).Trim();
					buffer[7] = "Layer 2 count = " + count.ToString();
					buffer[8] = "Layer 2 Mean = " + SForm.get_String(false,mean).Trim();
					buffer[9] = "Layer 2 Sd = " + SForm.get_String(false,sd).Trim();
					buffer[10] = "Layer 2 Q3 = " + SForm.get_String(false,p75).Trim();
					derive_Layer_Statistics(n,valVec[1],valVec[2],data,out count,out mean,out sd,out p75);
					buffer[11] = SForm.get_String(false,valVec[1]).Trim() + " - " +
						SForm.get_String(false,valVec[2]).Trim();
					buffer[12] = "Layer 3 count = " + count.ToString();
					buffer[13] = "Layer 3 Mean = " + SForm.get_String(false,mean).Trim();
					buffer[14] = "Layer 3 Sd = " + SForm.get_String(false,sd).Trim();
					buffer[15] = "Layer 3 Q3 = " + SForm.get_String(false,p75).Trim();
					derive_Layer_Statistics(n,valVec[2],Double.MaxValue,data,out count,out mean,out sd,out p75);
					buffer[16] = Top_Layer_Label(valVec[2],max);
					buffer[17] = "Layer 4 count = " + count.ToString();
					buffer[18] = "Layer 4 Mean = " + SForm.get_String(false,mean).Trim();
					buffer[19] = "Layer 4 Sd = " + SForm.get_String(false,sd).Trim();
					buffer[20] = "Layer 4 Q3 = " + SForm.get_String(false,p75).Trim();
					break;


				case 5:
					buffer = new string[26];
					buffer[0] = "n = " + n.ToString();
					derive_Layer_Statistics(n,Double.MinValue,valVec[0],data,out count,out mean,out sd,out p75);
					buffer[1] = Bottom_Layer_Label(min,valVec[0]);
					buffer[2] = "Layer 1 count = " + count.ToString();
					buffer[3] = "Layer 1 Mean = " + SForm.get_String(false,mean).Trim();
					buffer[4] = "Layer 1 Sd = " + SForm.get_String(false,sd).Trim();
					buffer[5] = "Layer 1 Q3 = " + SForm.get_String(false,p75).Trim();
					derive_Layer_Statistics(n,valVec[0],valVec[1],data,out count,out mean,out sd,out p75);
					buffer[6] = SForm.get_String(false,valVec[0]).Trim() + " - " +
						SForm.get_String(false,valVec[1]).Trim();
					buffer[7] = "Layer 2 count = " + count.ToString();
					buffer[8] = "Layer 2 Mean = " + SForm.get_String(false,mean).Trim();
					buffer[9] = "Layer 2 Sd = " + SForm.get_String(false,sd).Trim();
					buffer[10] = "Layer 2 Q3 = " + SForm.get_String(false,p75).Trim();
					derive_Layer_Statistics(n,valVec[1],valVec[2],data,out count,out mean,out sd,out p75);
					buffer[11] = SForm.get_String(false,valVec[1]).Trim() + " - " +
						SForm.get_String(false,valVec[2]).Trim();
					buffer[12] = "Layer 3 count = " + count.ToString();
					buffer[13] = "Layer 3 Mean = " + SForm.get_String(false,mean).Trim();
					buffer[14] = "Layer 3 Sd = " + SForm.get_String(false,sd).Trim();
					buffer[15] = "Layer 3 Q3 = " + SForm.get_String(false,p75).Trim();
					derive_Layer_Statistics(n,valVec[2],valVec[3],data,out count,out mean,out sd,out p75);
					buffer[16] = SForm.get_String(false,valVec[2]).Trim() + " - " +
						SForm.get_String(false,valVec[3]).Trim();
					buffer[17] = "Layer 4 count = " + count.ToString();
					buffer[18] = "Layer 4 Mean = " + SForm.get_String(false,mean).Trim();
					buffer[19] = "Layer 4 Sd = " + SForm.get_String(false,sd).Trim();
					buffer[20] = "Layer 4 Q3 = " + SForm.get_String(false,p75).Trim();
					derive_Layer_Statistics(n,valVec[3],Double.MaxValue,data,out count,out mean,out sd,out p75);
					buffer[21] = Top_Layer_Label(valVec[3],max);
					buffer[22] = "Layer 5 count = " + count.ToString();
					buffer[23] = "Layer 5 Mean = " + SForm.get_String(false,mean).Trim();
					buffer[24] = "Layer 5 Sd = " + SForm.get_String(false,sd).Trim();
					buffer[25] = "Layer 5 Q3 = " + SForm.get_String(false,p75).Trim();
					break;


				case 6:
					buffer = new string[31];
					buffer[0] = "n = " + n.ToString();
					derive_Layer_Statistics(n,Double.MinValue,valVec[0],data,out count,out mean,out sd,out p75);
					buffer[1] = Bottom_Layer_Label(min,valVec[0]);
					buffer[2] = "Layer 1 count = " + count.ToString();
					buffer[3] = "Layer 1 Mean = " + SForm.get_String(false,mean).Trim();
					buffer[4] = "Layer 1 Sd = " + SForm.get_String(false,sd).Trim();
					buffer[5] = "Layer 1 Q3 = " + SForm.get_String(false,p75).Trim();
					derive_Layer_Statistics(n,valVec[0],valVec[1],data,out count,out mean,out sd,out p75);
					buffer[6] = SForm.get_String(false,valVec[0]).Trim() + " - " +
						SForm.get_String(false,valVec[1]).Trim();
					buffer[7] = "Layer 2 count = " + count.ToString();
					buffer[8] = "Layer 2 Mean = " + SForm.get_String(false,mean).Trim();
					buffer[9] = "Layer 2 Sd = " + SForm.get_String(false,sd).Trim();
					buffer[10] = "Layer 2 Q3 = " + SForm.get_String(false,p75).Trim();
					derive_Layer_Statistics(n,valVec[1],valVec[2],data,out count,out mean,out sd,out p75);
					buffer[11] = SForm.get_String(false,valVec[1]).Trim() + " - " +
						SForm.get_String(false,valVec[2]).Trim();
					buffer[12] = "Layer 3 count = " + count.ToString();
					buffer[13] = "Layer 3 Mean = " + SForm.get_String(false,mean).Trim();
					buffer[14] = "Layer 3 Sd = " + SForm.get_String(false,sd).Trim();
					buffer[15] = "Layer 3 Q3 = " + SForm.get_String(false,p75).Trim();
					derive_Layer_Statistics(n,valVec[2],valVec[3],data,out count,out mean,out sd,out p75);
					buffer[16] = SForm.get_String(false,valVec[2]).Trim() + " - " +
						SForm.get_String(false,valVec[3]).Trim();
					buffer[17] = "Layer 4 count = " + count.ToString();
					buffer[18] = "Layer 4 Mean = " + SForm.get_String(false,mean).Trim();
					buffer[19] = "Layer 4 Sd = " + SForm.get_String(false,sd).Trim();
					buffer[20] = "Layer 4 Q3 = " + SForm.get_String(false,p75).Trim();
					derive_Layer_Statistics(n,valVec[3],valVec[4],data,out count,out mean,out sd,out p75);
					buffer[21] = SForm.get_String(false,valVec[3]).Trim() + " - " +
						SForm.get_String(false,valVec[4]).Trim();
					buffer[22] = "Layer 5 count = " + count.ToString();
					buffer[23] = "Layer 5 Mean = " + SForm.get_String(false,mean).Trim();
					buffer[24] = "Layer 5 Sd = " + SForm.get_String(false,sd).Trim();
					buffer[25] = "Layer 5 Q3 = " + SForm.get_String(false,p75).Trim();
					derive_Layer_Statistics(n,valVec[4],Double.MaxValue,data,out count,out mean,out sd,out p75);
					buffer[26] = Top_Layer_Label(valVec[4],max);
					buffer[27] = "Layer 6 count = " + count.ToString();
					buffer[28] = "Layer 6 Mean = " + SForm.get_String(false,mean).Trim();
					buffer[29] = "Layer 6 Sd = " + SForm.get_String(false,sd).Trim();
					buffer[30] = "Layer 6 Q3 = " + SForm.get_String(false,p75).Trim();
					break;


				case 7:
					buffer = new string[36];
					buffer[0] = "n = " + n.ToString();
					derive_Layer_Statistics(n,Double.MinValue,valVec[0],data,out count,out mean,out sd,out p75);
					buffer[1] = Bottom_Layer_Label(min,valVec[0]);
					buffer[2] = "Layer 1 count = " + count.ToString();
					buffer[3] = "Layer 1 Mean = " + SForm.get_String(false,mean).Trim();
					buffer[4] = "Layer 1 Sd = " + SForm.get_String(false,sd).Trim();
					buffer[5] = "Layer 1 Q3 = " + SForm.get_String(false,p75).Trim();
					derive_Layer_Statistics(n,valVec[0],valVec[1],data,out count,out mean,out sd,out p75);
					buffer[6] = SForm.get_String(false,valVec[0]).Trim() + " - " +
						SForm.get_String(false,valVec[1]).Trim();
					buffer[7] = "Layer 2 count = " + count.ToString();
					buffer[8] = "Layer 2 Mean = " + SForm.get_String(false,mean).Trim();
					buffer[9] = "Layer 2 Sd = " + SForm.get_String(false,sd).Trim();
					buffer[10] = "Layer 2 Q3 = " + SForm.get_String(false,p75).Trim();
					derive_Layer_Statistics(n,valVec[1],valVec[2],data,out count,out mean,out sd,out p75);
					buffer[11] = SForm.get_String(false,valVec[1]).Trim() + " - " +
						SForm.get_String(false,valVec[2]).Trim();
					buffer[12] = "Layer 3 count = " + count.ToString();
					buffer[13] = "Layer 3 Mean = " + SForm.get_String(false,mean).Trim();
					buffer[14] = "Layer 3 Sd = " + SForm.get_String(false,sd).Trim();
					buffer[15] = "Layer 3 Q3 = " + SForm.get_String(false,p75).Trim();
					derive_Layer_Statistics(n,valVec[2],valVec[3],data,out count,out mean,out sd,out p75);
					buffer[16] = SForm.get_String(false,valVec[2]).Trim() + " - " +
						SForm.get_String(false,valVec[3]).Trim();
					buffer[17] = "Layer 4 count = " + count.ToString();
					buffer[18] = "Layer 4 Mean = " + SForm.get_String(false,mean).Trim();
					buffer[19] = "Layer 4 Sd = " + SForm.get_String(false,sd).Trim();
					buffer[20] = "Layer 4 Q3 = " + SForm.get_String(false,p75).Trim();
					derive_Layer_Statistics(n,valVec[3],valVec[4],data,out count,out mean,out sd,out p75);
					buffer[21] = SForm.get_String(false,valVec[3]).Trim() + " - " +
						SForm.get_String(false,valVec[4]).Trim();
					buffer[22] = "Layer 5 count = " + count.ToString();
					buffer[23] = "Layer 5 Mean = " + SForm.get_String(false,mean).Trim();
					buffer[24] = "Layer 5 Sd = " + SForm.get_String(false,sd).Trim();
					buffer[25] = "Layer 5 Q3 = " + SForm.get_String(false,p75).Trim();
					derive_Layer_Statistics(n,valVec[4],valVec[5],data,out count,out mean,out sd,out p75);
					buffer[26] = SForm.get_String(false,valVec[4]).Trim() + " - " +
						SForm.get_String(false,valVec[5]).Trim();
					buffer[27] = "Layer 6 count = " + count.ToString();
					buffer[28] = "Layer 6 Mean = " + SForm.get_String(false,mean).Trim();
					buffer[29] = "Layer 6 Sd = " + SForm.get_String(false,sd).Trim();
					buffer[30] = "Layer 6 Q3 = " + SForm.get_String(false,p75).Trim();
					derive_Layer_Statistics(n,valVec[5],Double.MaxValue,data,out count,out mean,out sd,out p75);
					buffer[31] = Top_Layer_Label(valVec[5],max);
					buffer[32] = "Layer 7 count = " + count.ToString();
					buffer[33] = "Layer 7 Mean = " + SForm.get_String(false,mean).Trim();
					buffer[34] = "Layer 7 Sd = " + SForm.get_String(false,sd).Trim();
					buffer[35] = "Layer 7 Q3 = " + SForm.get_String(false,p75).Trim();
					break;


				case 8:
					buffer = new string[41];
					buffer[0] = "n = " + n.ToString();
					derive_Layer_Statistics(n,Double.MinValue,valVec[0],data,out count,out mean,out sd,out p75);
					buffer[1] = Bottom_Layer_Label(min,valVec[0]);
					buffer[2] = "Layer 1 count = " + count.ToString();
					buffer[3] = "Layer 1 Mean = " + SForm.get_String(false,mean).Trim();
					buffer[4] = "Layer 1 Sd = " + SForm.get_String(false,sd).Trim();
					buffer[5] = "Layer 1 Q3 = " + SForm.get_String(false,p75).Trim();
					derive_Layer_Statistics(n,valVec[0],valVec[1],data,out count,out mean,out sd,out p75);
					buffer[6] = SForm.get_String(false,valVec[0]).Trim() + " - " +
						SForm.get_String(false,valVec[1]).Trim();
					buffer[7] = "Layer 2 count = " + count.ToString();
					buffer[8] = "Layer 2 Mean = " + SForm.get_String(false,mean).Trim();
					buffer[9] = "Layer 2 Sd = " + SForm.get_String(false,sd).Trim();
					buffer[10] = "Layer 2 Q3 = " + SForm.get_String(false,p75).Trim();
					derive_Layer_Statistics(n,valVec[1],valVec[2],data,out count,out mean,out sd,out p75);
					buffer[11] = SForm.get_String(false,valVec[1]).Trim() + " - " +
						SForm.get_String(false,valVec[2]).Trim();
					buffer[12] = "Layer 3 count = " + count.ToString();
					buffer[13] = "Layer 3 Mean = " + SForm.get_String(false,mean).Trim();
					buffer[14] = "Layer 3 Sd = " + SForm.get_String(false,sd).Trim();
					buffer[15] = "Layer 3 Q3 = " + SForm.get_String(false,p75).Trim();
					derive_Layer_Statistics(n,valVec[2],valVec[3],data,out count,out mean,out sd,out p75);
					buffer[16] = SForm.get_String(false,valVec[2]).Trim() + " - " +
						SForm.get_String(false,valVec[3]).Trim();
					buffer[17] = "Layer 4 count = " + count.ToString();
					buffer[18] = "Layer 4 Mean = " + SForm.get_String(false,mean).Trim();
					buffer[19] = "Layer 4 Sd = " + SForm.get_String(false,sd).Trim();
					buffer[20] = "Layer 4 Q3 = " + SForm.get_String(false,p75).Trim();
					derive_Layer_Statistics(n,valVec[3],valVec[4],data,out count,out mean,out sd,out p75);
					buffer[21] = SForm.get_String(false,valVec[3]).Trim() + " - " +
						SForm.get_String(false,valVec[4]).Trim();
					buffer[22] = "Layer 5 count = " + count.ToString();
					buffer[23] = "Layer 5 Mean = " + SForm.get_String(false,mean).Trim();
					buffer[24] = "Layer 5 Sd = " + SForm.get_String(false,sd).Trim();
					buffer[25] = "Layer 5 Q3 = " + SForm.get_String(false,p75).Trim();
					derive_Layer_Statistics(n,valVec[4],valVec[5],data,out count,out mean,out sd,out p75);
					buffer[26] = SForm.get_String(false,valVec[4]).Trim() + " - " +
						SForm.get_String(false,valVec[5]).Trim();
					buffer[27] = "Layer 6 count = " + count.ToString();
					buffer[28] = "Layer 6 Mean = " + SForm.get_String(false,mean).Trim();
					buffer[29] = "Layer 6 Sd = " + SForm.get_String(false,sd).Trim();
					buffer[30] = "Layer 6 Q3 = " + SForm.get_String(false,p75).Trim();
					derive_Layer_Statistics(n,valVec[5],valVec[6],data,out count,out mean,out sd,out p75);
					buffer[31] = SForm.get_String(false,valVec[5]).Trim() + " - " +
						SForm.get_String(false,valVec[6]).Trim();
					buffer[32] = "Layer 7 count = " + count.ToString();
					buffer[33] = "Layer 7 Mean = " + SForm.get_String(false,mean).Trim();
					buffer[34] = "Layer 7 Sd = " + SForm.get_String(false,sd).Trim();
					buffer[35] = "Layer 7 Q3 = " + SForm.get_String(false,p75).Trim();
					// For 8 bins valVec[6] is the last real cut, and the final layer covers
					// everything above it.
					derive_Layer_Statistics(n,valVec[6],Double.MaxValue,data,out count,out mean,out sd,out p75);
					buffer[36] = Top_Layer_Label(valVec[6],max);
					buffer[37] = "Layer 8 count = " + count.ToString();
					buffer[38] = "Layer 8 Mean = " + SForm.get_String(false,mean).Trim();
					buffer[39] = "Layer 8 Sd = " + SForm.get_String(false,sd).Trim();
					buffer[40] = "Layer 8 Q3 = " + SForm.get_String(false,p75).Trim();
					break;

			}
			return buffer;
		}

		//////////////////////////////////////////////////////////////////////////////
		// calculates the maximum string and formats it
		private static string Top_Layer_Label(double val, double max)
		{
			// When the data maximum is above the last cut, the label shows the range "cut - max";
			// otherwise it shows " > cut". For example a cut of 5 with a maximum of 9 gives "5 -
			// 9" in SForm's formatting.
			if(val < max)
				return SForm.get_String(false,val).Trim() + " - " + SForm.get_String(false,max).Trim();
			return " > " + SForm.get_String(false,val).Trim();
		}

		//////////////////////////////////////////////////////////////////////////////
		// calculates the minimum string and formats it
		private static string Bottom_Layer_Label(double min, double val)
		{
			// When the data minimum is below the first cut, the label shows "min - cut"; otherwise
			// it shows " < cut".
			if(min < val)
				return SForm.get_String(false,min).Trim() + " - " + SForm.get_String(false,val).Trim();
			return " < " + SForm.get_String(false,val).Trim();
		}

		//////////////////////////////////////////////////////////////////////////////
		// browns marker colors for each sample data object for the scatterplot
		public static Color Get_Marker_Color(int index, int number_layers)
		{
			// Each layer count has its own ramp from greens through yellow and orange-red to dark
			// red and beyond, with index 0 as the lowest layer; an index or layer count outside
			// these cases gives Black.
			switch(number_layers)
			{
				case 2:
					switch(index)
					{
						case 0:
							return Color.Yellow;
						case 1:
							return Color.OrangeRed;
						default:
							return Color.Black;
					}

				case 3:
					switch(index)
					{
						case 0:
							return Color.LightGreen;
						case 1:
							return Color.Yellow;
						case 2:
							return Color.OrangeRed;
						default:
							return Color.Black;
					}

				case 4:
					switch(index)
					{
						case 0:
							return Color.LightGreen;
						case 1:
							return Color.Yellow;
						case 2:
							return Color.OrangeRed;
						case 3:
							return Color.DarkRed;
						default:
							return Color.Black;
					}

				case 5:
					switch(index)
					{
						case 0:
							return Color.Green;
						case 1:
							return Color.LightGreen;
						case 2:
							return Color.Yellow;
						case 3:
							return Color.OrangeRed;
						case 4:
							return Color.DarkRed;
						default:
							return Color.Black;
					}

				case 6:
					switch(index)
					{
						case 0:
							return Color.Green;
						case 1:
							return Color.LightGreen;
						case 2:
							return Color.Yellow;
						case 3:
							return Color.OrangeRed;
						case 4:
							return Color.DarkRed;
						case 5:
							return Color.Purple;
						default:
							return Color.Black;
					}

				case 7:
					switch(index)
					{
						case 0:
							return Color.DarkGreen;
						case 1:
							return Color.Green;
						case 2:
							return Color.LightGreen;
						case 3:
							return Color.Yellow;
						case 4:
							return Color.OrangeRed;
						case 5:
							return Color.DarkRed;
						case 6:
							return Color.Purple;
						default:
							return Color.Black;
					}

				case 8:
					switch(index)
					{
						case 0:
							return Color.DarkGreen;
						case 1:
							return Color.Green;
						case 2:
							return Color.LightGreen;
						case 3:
							return Color.Yellow;
						case 4:
							return Color.OrangeRed;
						case 5:
							return Color.DarkRed;
						case 6:
							return Color.Purple;
						case 7:
							return Color.DarkBlue;
						default:
							return Color.Black;
					}
			}
			return Color.Black;
		}

		//////////////////////////////////////////////////////////////////////////////
		// derive the group vector for colors when G vector is String
		public static int[] get_Group_Legend_Integer_Vector(int n, string[] GroupVector)
		{
			int i;
			int[] integerGroupVector = new int[n];
			string buffer;

			// fixup zero positions
			for(i = 0;i < n;i++)
			{
				buffer = GroupVector[i];
				// Exact, case-sensitive matches map "Layer 1" to "Layer 7" to 1 to 7; anything
				// else, including "Layer 8", null or other text, becomes 8.
				if(buffer == "Layer 1")
					integerGroupVector[i] = 1;
				else if(buffer == "Layer 2")
					integerGroupVector[i] = 2;
				else if(buffer == "Layer 3")
					integerGroupVector[i] = 3;
				else if(buffer == "Layer 4")
					integerGroupVector[i] = 4;
				else if(buffer == "Layer 5")
					integerGroupVector[i] = 5;
				else if(buffer == "Layer 6")
					integerGroupVector[i] = 6;
				else if(buffer == "Layer 7")
					integerGroupVector[i] = 7;
				else
					integerGroupVector[i] = 8;
			}
			return integerGroupVector;
		}

		//////////////////////////////////////////////////////////////////////////////
		// derive the group vector for colors when G vector is String
		public static int[] get_Group_Integer_Vector(int n, string[] GroupVector)
		{
			int i, j;
			int[] integerGroupVector = new int[n];
			string buffer;
			// Each row gets the position of its group in MatVec's ordered list, so equal strings
			// share an integer.
			string[] ordered_groups = MatVec.get_Ordered_Group_Items_Vector(n,GroupVector);

			// fixup zero positions
			for(i = 0;i < n;i++)
			{
				buffer = GroupVector[i];
				// A row with no match keeps 0, which is also the position of the first group.
				integerGroupVector[i] = 0;
				for(j = 0;j < ordered_groups.Length;j++)
				{
					if(buffer == ordered_groups[j])
					{
						integerGroupVector[i] = j;
						break;
					}
				}
			}
			return integerGroupVector;
		}		

		//////////////////////////////////////////////////////////////////////////////
		// browns colors for each sample data object
		public static Color get_Group_Color(int index)
		{
			// make sure the count is kosher
			while(index > 30)
				index = index - 30;

			// Indices above 30 are reduced by 30 repeatedly, so 31 maps to 1 and 45 to 15, while
			// negative indices fall through to Black. Several positions repeat a colour, for
			// example 3 and 13 are both Yellow, so distinct groups can share a colour.
			switch(index)
			{
				case 0:
					return Color.Blue;
				case 1:
					return Color.Red;
				case 2:
					return Color.Orange;
				case 3:
					return Color.Yellow;
				case 4:
					return Color.OrangeRed;
				case 5:
					return Color.DarkRed;
				case 6:
					return Color.Purple;
				case 7:
					return Color.DarkBlue;
				case 8:
					return Color.Aquamarine;
				case 9:
					return Color.AntiqueWhite;
				case 10:
					return Color.Brown;
				case 11:
					return Color.CornflowerBlue;
				case 12:
					return Color.Orange;
				case 13:
					return Color.Yellow;
				case 14:
					return Color.OrangeRed;
				case 15:
					return Color.DarkRed;
				case 16:
					return Color.Purple;
				case 17:
					return Color.DarkBlue;
				case 18:
					return Color.DarkRed;
				case 19:
					return Color.Purple;
				case 20:
					return Color.DarkBlue;
				case 21:
					return Color.Red;
				case 22:
					return Color.Orange;
				case 23:
					return Color.Yellow;
				case 24:
					return Color.OrangeRed;
				case 25:
					return Color.DarkRed;
				case 26:
					return Color.Purple;
				case 27:
					return Color.DarkBlue;
				case 28:
					return Color.DarkRed;
				case 29:
					return Color.Purple;
				case 30:
					return Color.DarkBlue;
				default:
					return Color.Black;
			}
		}

		//////////////////////////////////////////////////////////////////////////////
		// checks to see that the primary key vector is complete
		public static bool is_Not_Complete_Index_Vector(int [] ObsVec)
		{
			int i;
			int nObs = ObsVec.Length;
			for(i = 0;i < nObs;i++)
			{
				// Returns true at the first position that does not hold i+1; for example {1, 2, 4}
				// fails at the third entry, and an empty vector returns false.
				if(ObsVec[i] != (i+1))
					return true;
			}
			return false;
		}

		//////////////////////////////////////////////////////////////////////////////
		// builds the Y coordinate value based upon the x value
		// for the quadratic and cubic fitted line
		public static double calc_Y_Coordinate(double X, double Slope, double Intercept)
		{
			// Evaluates the straight line at X.
			return(X * Slope + Intercept);
		}

		//////////////////////////////////////////////////////////////////////////////
		// aligns the Xaxis when the range is less than 5 and 
		public static void Xaxis_Precision(int nBins, object[] yObjects)
		{
			double min, max;
			double range;
			double step;
			min = MinimumDataValue(yObjects);
			max = MaximumDataValue(yObjects);
			range = max - min;
			step = range / nBins;
			if(step > 2.5)
			{
			}
		}

		//////////////////////////////////////////////////////////////////////////////
		// builds the bin vectors for display along the x-axis of the histogram
		public static void Extract_Bin_Values(int nBins,  object[] yObjects, out double step,
			out double MinDataValue, out double MaxDataValue, 
			out double[] LeftBinVector, out double[] MidBinVector,
			out double[] RightBinVector)
		{
			int index;
			double range;
			double left = 0.0,right, mid, add;
			LeftBinVector = new double[nBins];
			MidBinVector = new double[nBins];
			RightBinVector = new double[nBins];
			MinDataValue = MinimumDataValue(yObjects);
			MaxDataValue = MaximumDataValue(yObjects);
			// Bins are equal-width from the overall minimum to the maximum across all datasets;
			// these helpers do not skip values at or above 1.0e31.
			range = MaxDataValue - MinDataValue;
			step = range / nBins;
			left = MinDataValue;
			mid = MinDataValue + (0.5 * step);
			// For example min 0, max 10 and 4 bins give left edges 0, 2.5, 5, 7.5, centres 1.25,
			// 3.75, 6.25, 8.75 and right edges 2.5, 5, 7.5, 10.
			right = MinDataValue + step;
			for(index = 0;index < nBins;index++)
			{
				add = index * step;
				LeftBinVector[index] = left + add;
				MidBinVector[index] = mid + add;
				RightBinVector[index] = right + add;
			}
		}

		//////////////////////////////////////////////////////////////////////////////
		// finds the minimum value from all of the data arrays used for the histogram
		public static double MinimumDataValue(object[] yObjects)
		{
			// Each element must be a double[]; an empty dataset returns double.MaxValue and so
			// never lowers the result, and an empty list returns double.MaxValue.
			double minValue = double.MaxValue;
			for(int i = 0;i < yObjects.Length;i++)
			{
				double[] dataVector = (double[])yObjects[i];
				double min = findMinimum(dataVector);
				if(min < minValue)
					minValue = min;
			}
			return minValue;
		}

		//////////////////////////////////////////////////////////////////////////////
		// finds the minimum value from the specified data array
		private static double findMinimum(double[] dataVector)
		{
			// NaN never becomes the minimum, because comparisons with it are false.
			double minValue = double.MaxValue;
			for(int i = 0;i < dataVector.Length;i++)
			{
				if(dataVector[i] < minValue)
					minValue = dataVector[i];
			}
			return minValue;
		}

	
		//////////////////////////////////////////////////////////////////////////////
		// finds the maximum value from all of the data arrays used for the histogram
		public static double MaximumDataValue(object[] yObjects)
		{
			// Mirror of MinimumDataValue; empty datasets return double.MinValue and never raise
			// the result.
			double maxValue = double.MinValue;
			for(int i = 0;i < yObjects.Length;i++)
			{
				double[] dataVector = (double[])yObjects[i];
				double max = findMaximum(dataVector);
				if(max > maxValue)
					maxValue = max;
			}
			return maxValue;
		}

		//////////////////////////////////////////////////////////////////////////////
		// finds the maximum value from the specified data array
		private static double findMaximum(double[] dataVector)
		{
			// NaN never becomes the maximum, for the same reason as in findMinimum.
			double maxValue = double.MinValue;
			for(int i = 0;i < dataVector.Length;i++)
			{
				if(dataVector[i] > maxValue)
					maxValue = dataVector[i];
			}
			return maxValue;
		}

	}
}
