using System;
using System.IO;
using System.Resources;

namespace DravoTec.WinForms.Internal
{
    /// <summary>
    /// The packed command table a CommandCollection reads: the resource set holding it and the
    /// command texts (resourceSet), the stream over its "Commands" bytes (stream) and the reader on that stream (reader).
    /// </summary>
    public struct CommandResources
    {
        internal ResourceSet resourceSet;
        internal MemoryStream stream;
        internal BinaryReader reader;
    }
}
