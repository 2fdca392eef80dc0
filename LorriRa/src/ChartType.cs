/*
 * Four chart kinds, each given an explicit value from 0 to 3.
 */
namespace LorriRa
{
    public enum ChartType
    {
        BOXPLOT = 0,
        HISTOGRAM = 1,
        SCATTERPLOT = 2,
        REGRESSION = 3
    }
}
