using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    /// <summary>Describes an extension to the chart (IExtensionX.ExtensionInfo).</summary>
    public class ExtensionInfo : IExtensionInfo
    {
        [Flags]
        public enum Flag
        {
            None = 0,
            NoDesignTimeSerializeSeries = 0x1
        }

        private string name;
        private string actionText;
        private string wizardPages;
        private int version;
        private Flag flags;

        public string Name { get { return name; } set { name = value; } }
        public string ActionText { get { return actionText; } set { actionText = value; } }
        public string WizardPages { get { return wizardPages; } set { wizardPages = value; } }
        public int Version { get { return version; } set { version = value; } }
        public Flag Flags { get { return flags; } set { flags = value; } }
    }
}
