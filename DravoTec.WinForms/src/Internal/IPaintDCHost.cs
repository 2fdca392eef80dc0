using System;

namespace DravoTec.WinForms.Internal
{
    /// <summary>
    /// Builds the UI object for what was painted (a SeriesPointIndex, an axis...), used for hit
    /// testing.
    /// </summary>
    public interface IPaintDCHost
    {
        IUIObject BuildUIObject(object context);
    }
}
