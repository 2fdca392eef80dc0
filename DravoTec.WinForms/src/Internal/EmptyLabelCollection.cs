using System;

namespace DravoTec.WinForms.Internal
{
    /// <summary>
    /// Hands out a collection without labels, for axes that have none.
    /// </summary>
    public static class EmptyLabelCollection
    {
        public static ILabelCollection Create()
        {
            return new LabelCollection();
        }
    }
}
