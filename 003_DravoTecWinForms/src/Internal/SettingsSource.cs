// chunk 4
using System;
using System.Drawing;
using DravoTec.WinForms.Internal.UI;

namespace DravoTec.WinForms.Internal
{
    public interface SettingsSource
    {
        EditorPageBase[] a(PropertiesDialog dialog);
    }
}
