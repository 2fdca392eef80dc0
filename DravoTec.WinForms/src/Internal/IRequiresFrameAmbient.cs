using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    public interface IRequiresFrameAmbient
    {
        void SetAmbient(IFrameAmbient newAmbient);
    }
}
