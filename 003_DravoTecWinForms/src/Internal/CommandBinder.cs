// chunk 4
using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    public static class CommandBinder
    {
    }
}
