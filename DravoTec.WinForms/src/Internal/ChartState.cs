using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    [Flags]
    public enum ChartState
    {
        ChartStateLocked = 0x1,
        ChartStateRestorePending = 0x2,
        Serializing = 0x4,
        SeriesGalleryUnchecked = 0x8,
        HasOwnFont = 0x10,
        UnmanagedCode = 0x20,
        Persisted = 0x40,
        NoAntialias = 0x80,
        IgnoreVisibleChanged = 0x100,
        SeriesUnchanged = 0x200,
        a = 0x400,
        b = 0x800,
        g = 0x1000,
        i = 0x2000,
        k = 0x4000,
        m = 0x8000,
        HasExtensions2 = 0x10000
    }
}
