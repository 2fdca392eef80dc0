// chunk 6
using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    [Flags]
    public enum PersistBaseFlags
    {
        EarlyVersion = 0x1
    }
}
