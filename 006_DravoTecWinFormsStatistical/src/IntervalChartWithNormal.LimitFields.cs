using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms.Statistical;

public abstract partial class IntervalChartWithNormal
{
    /// <summary>
    /// Which limit marker the mouse holds: none, the left one or the right one.
    /// </summary>
    enum af
    {
        a,
        b,
        c
    }

    // Limit positions, as interval edge indexes.
    int f;
    int g;

    // ShowNormal and ShowLimits.
    bool bj;
    bool bl;

    // Colour of the limit markers and labels.
    AmbientColor bk;

    // Normal-curve share below the left limit and above the right limit.
    double bm;
    double e;

    // The limit being dragged.
    af h;

    // The chart rectangle of the last paint, where the limits are hit-tested.
    RECT i;
}
