using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    public interface ILabelCollection
    {
        string this[int index] { get; set; }
        int CountNotEmpty { get; }
        int Count { get; }
        bool IsEmpty { get; }
        void Clear();
        Size GetTextExtent(IGraphicsEx graphics, Font font, bool validateAll, out bool validatedAll);
    }
}
