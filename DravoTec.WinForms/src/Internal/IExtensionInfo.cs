using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    public interface IExtensionInfo
    {
        ExtensionInfo.Flag Flags { get; }
    }
}
