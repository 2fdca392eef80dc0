using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    public interface IRequiresAmbient
    {
        void SetAmbient(IAmbient ambient);
    }
}
