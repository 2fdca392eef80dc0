using System;
using System.IO;
using System.Resources;

namespace DravoTec.WinForms.Internal
{
    /// <summary>
    /// The packed command table a CommandCollection reads: the resource set holding it and the
    /// command texts (a), the stream over its "Commands" bytes (b) and the reader on that stream (c).
    /// </summary>
    public struct CommandResources
    {
        internal ResourceSet a;
        internal MemoryStream b;
        internal BinaryReader c;
    }
}
