using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    public enum RealTimeAction
    {
        Append,
        // BeginAddData inserts for any action other than Append.
        Insert
    }
}
