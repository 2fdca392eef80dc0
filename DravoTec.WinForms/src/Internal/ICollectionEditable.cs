using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    public interface ICollectionEditable
    {
        void EndEdit();
    }
}
