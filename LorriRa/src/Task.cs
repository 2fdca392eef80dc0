/*
 * Six values: SLOPE is explicitly 0 and the rest follow implicitly, so PVAL is 5.
 */
namespace LorriRa
{
    public enum Task
    {
        SLOPE = 0,

        INTERCEPT,

        RSQUARE,

        MSE,

        R,

        PVAL
    }
}
