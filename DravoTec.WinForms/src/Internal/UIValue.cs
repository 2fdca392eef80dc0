using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    public enum UIValue
    {
        Link,
        BackColor,
        TextColor,
        Url,
        Color,
        YValue,
        XValue,
        FillColor,
        Point,
        Serie,
        SyncStateX,
        SyncStateY,
        ColorTo,
        Hypertext,
        StatisticalAPI
    }
}
