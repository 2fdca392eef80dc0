using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    public interface IAssignDataProvider
    {
        IDataProvider DataProvider { set; }
    }
}
