using System;
using System.Drawing;
using DravoTec.WinForms.Internal.UI;

namespace DravoTec.WinForms.Internal
{
    internal interface SettingsSource
    {
        EditorPageBase[] CreatePages(PropertiesDialog dialog);
    }
}
