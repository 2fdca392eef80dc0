using System;

namespace DravoTec.WinForms.Internal
{
    /// <summary>
    /// An extension component (annotations, statistics) linked to a chart on the same form; the
    /// LinkedExtensionDesigner reads and sets the link through it.
    /// </summary>
    public interface ILinkedExtension
    {
        Chart Chart { get; set; }
    }
}
