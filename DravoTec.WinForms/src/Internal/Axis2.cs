using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    /// <summary>
    /// Place of a series in a run of stacked series (ScaleInfoBase.axes), read by the paint loop
    /// as PaintMarkFlags, so the values are those of FirstStack, LastStack and MiddleStack.
    /// </summary>
    [Flags]
    public enum Axis2
    {
        StackStart = 0x100,
        c = 0x200,
        StackContinue = 0x400
    }
}
