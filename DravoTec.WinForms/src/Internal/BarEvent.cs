using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    public enum BarEvent
    {
        ParentVisible,
        SetDoubleBuffer,
        ChangeClient,
        SizeChanged,
        Init,
        VisibleChanged,
        ChangeDock,
        Repaint,
        BestSize,
        PrepareGraphics,
        ShowContextMenu,
        ChangeColors,
        GetBestSize,
        SettingsChanged,
        ValuesChanged
    }
}
