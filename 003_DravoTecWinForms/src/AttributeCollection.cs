// chunk 3
using System;
using System.Drawing;

namespace DravoTec.WinForms
{
    public interface AttributeCollection
    {
        void UpdateText(int index, string text);
    }
}
