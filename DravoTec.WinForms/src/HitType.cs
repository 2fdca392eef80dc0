using System;
using System.Drawing;

namespace DravoTec.WinForms
{
    public enum HitType
    {
        None,
        Point,
        Between,
        ToolTip,
        Scroller,
        Axis,
        Series,
        SplitVertical,
        SplitHorizontal,
        CustomGridlines,
        DataMarker,
        Object,
        Chart,
        Any,
        Pane,
        ElementPointAttributes,
        Highlights,
        Title,
        ToolBar,
        StripLink,
        Annotation,
        DockableBar,
        Graph
    }
}
