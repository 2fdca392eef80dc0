using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    public interface IExtensionX
    {
        bool Attach(IContainerX window);
        ExtensionInfo ExtensionInfo { get; }
        bool InitializeCommands(CommandCollection cc);
        IUIObject GetUIObjectFromString(string[] ss);
    }
}
