using System;
using System.IO;
using System.Resources;

namespace DravoTec.WinForms.Internal.UI
{
    /// <summary>
    /// The resource set of the dialogs' layouts (UI.*): its entries are read once into the set's
    /// table when the resource manager loads it, and looked up from there.
    /// </summary>
    public class ResourceSetOptimized : ResourceSet
    {
        public ResourceSetOptimized(Stream stream) : base(stream)
        {
        }

        public ResourceSetOptimized(IResourceReader reader) : base(reader)
        {
        }
    }
}
