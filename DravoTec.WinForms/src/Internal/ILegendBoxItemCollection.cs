using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    /// <summary>
    /// A collection whose items the legend box lists; LegendItemAttributesCollection keys the
    /// attributes of a collection and of its items by it.
    /// </summary>
    public interface ILegendBoxItemCollection
    {
    }
}
