using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    public interface IRequiresIndex
    {
        void SetIndex(int index);
    }
}
