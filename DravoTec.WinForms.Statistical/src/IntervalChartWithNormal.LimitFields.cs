using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms.Statistical;

public abstract partial class IntervalChartWithNormal
{
    /// <summary>
    /// Which limit marker the mouse holds: none, the left one or the right one.
    /// </summary>
    enum LimitHit
    {
        None,
        Left,
        Right
    }

    // Limit positions, as interval edge indexes.
    int m_limitLeft;
    int m_limitRight;

    // ShowNormal and ShowLimits.
    bool m_showNormal;
    bool m_showLimits;

    // Colour of the limit markers and labels.
    AmbientColor m_limitsColor;

    // Normal-curve share below the left limit and above the right limit.
    double m_percentageLeft;
    double m_percentageRight;

    // The limit being dragged.
    LimitHit m_draggedLimit;

    // The chart rectangle of the last paint, where the limits are hit-tested.
    RECT m_chartRect;
}
