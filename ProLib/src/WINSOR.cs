/*
 * Winsorizes a sample, using its count of detected values to decide how many extreme values to
 * replace. The winsorizing routine sorts the data and overwrites each tail with the nearest value
 * it keeps. The mean and standard deviation methods then compute on that array, and return NaN
 * when it comes back null.
 */
using ProLib;

namespace ProLib;
public class WINSOR
{
    public static double calc_Winsor_Mean(int n, double[] data, double[] detects)
    {
        int num;
        double[] array = get_Winsorized_Data_Array(n, data, detects, out num);
        if (array == null)
        {
            return double.NaN;
        }
        var value = GStat.calc_Mean(n, array);
        return value;
    }
    public static double calc_Winsor_Stdv(int n, double[] data, double[] detects)
    {
        int num;
        double[] array = get_Winsorized_Data_Array(n, data, detects, out num);
        if (array == null)
        {
            return double.NaN;
        }
        // Scales the winsorized deviation by (n-1)/(v-1); with n=10 and v=6 the factor is 9/5.
        var value = GStat.calc_Standard_Deviation(n, array) * (n - 1.0) / (num - 1.0);
        return value;
    }
    public static double[] get_Winsorized_Data_Array(int n, double[] data, double[] detects, out int v)
    {
        int i;
        int uncensoredCount = 0;
        uncensoredCount = NDStat.get_Rightmost_Uncensored_Count(n, data, detects);
        double lowValue;
        double highValue;
        var array = Transform.get_Ordered_Array(n, data);
        if (array == null)
        {
            v = 0;
            return null;
        }
        // Trims trimCount = n minus the rightmost uncensored count from each end. Example: n=10, count
        // 8 gives trimCount=2, v=6 retained values.
        var trimCount = (v = n - uncensoredCount);
        v = n - 2 * trimCount;
        // Rejects trims that leave no middle value, e.g. n=5 with trimCount=2 gives 5 >= 5.
        if (2 * trimCount + 1 >= n)
        {
            return null;
        }
        lowValue = array[trimCount];
        i = 0;
        while (i < trimCount)
        {
            array[i] = lowValue;
            i++;
        }
        // The upper loop starts at the index that holds highValue itself, which it rewrites
        // unchanged.
        highValue = array[n - trimCount - 1];
        i = n - trimCount - 1;
        while (i < n)
        {
            array[i] = highValue;
            i++;
        }
        return array;
    }
}
