using System;
using System.ComponentModel;
using System.Drawing;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms
{
    /// <summary>
    /// A title that can be docked on any side of the chart or bar that holds it.
    /// </summary>
    public class TitleDockable : Title
    {
        public TitleDockable()
        {
        }

        public TitleDockable(string text)
        {
            Text = text;
        }

        /// <summary>Gets or sets the side the title is docked on.</summary>
        [DefaultValue(DockArea.Top), NotifyParentProperty(true), EldevexDescription("TitleDockable.Dock")]
        public new DockArea Dock
        {
            get { return base.Dock; }
            set
            {
                base.Dock = value;
                UpdateMargin();
            }
        }
    }
}
