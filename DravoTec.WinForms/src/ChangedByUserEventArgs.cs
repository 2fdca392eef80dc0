using System;
using System.Drawing;

namespace DravoTec.WinForms
{
    /// <summary>Provides data for the ChangedByUser event.</summary>
    public class ChangedByUserEventArgs : EventArgs
    {
    }
}
