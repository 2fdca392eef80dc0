/*
 * Bit flags that can be ORed, as Copy | CopyAttributes (6).
 */
using System;

namespace DravoTec.Designer
{
    [Flags]
    internal enum PropertyFlags
    {
        Replace = 1,
        Copy = 2,
        CopyAttributes = 4
    }
}
