using System;
using System.Drawing;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms
{
    /// <summary>
    /// Index into ExtensionCollection's lists, in the order of its listTypes: object, IPaintX,
    /// IMouseX, IKeyboardX, IDataX.
    /// </summary>
    public enum ExtensionKind
    {
        Paint = 1,
        Mouse = 2,
        Keyboard = 3,
        e = 4
    }
}
