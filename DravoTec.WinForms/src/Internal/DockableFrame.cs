using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace DravoTec.WinForms.Internal
{
    public sealed class DockableFrame : DockableFrameCore
    {
        internal DockableFrame(IFrameClient client)
            : base(client)
        {
            _control = (Control)client;
            _controls = _control.Controls;
        }

        /// <summary>
        /// Add an IDockableBar to the IFrameClient.
        /// </summary>
        /// <param name="bar">IDockableBar to be added.</param>
        /// <param name="designMode">
        /// Flag specifying whether the chart is in design mode.
        /// </param>
        public override void Add(IDockableBar bar, bool designMode)
        {
            Control controlBar = (Control)bar.Control;

            // Are we in design mode?
            //
            if(designMode)
                controlBar.Enabled = false;

            // Add it to the parent chart control
            //
            _controls.Add(controlBar);

            // Add to the list of bars
            //
            base.Add(bar, designMode);

            // Send parent visible message
            //
            bar.BarEvent(BarEvent.ParentVisible, _control.Visible);
        }

        /// <summary>
        /// Performs all post-add operations.
        /// Called AFTER add is complete.
        /// </summary>
        /// <param name="bar">Bar being added.</param>
        public override void PostAdd(IDockableBar bar)
        {
            ((IAmbientDisplay)Ambient).RecalcLayout();
        }

        /// <summary>
        /// Delete all frames and bars.
        /// </summary>
        /// <param name="disposing">Flag specifying whether this was called by Dispose.</param>
        /// <param name="controlMain">The IFrameClient of the main frame.</param>
        public override void DeleteAll(bool disposing, object controlMain)
        {
            if(disposing)
            {
                //Dispose of each control
                //
                for(int idx = _controls.Count - 1; idx >= 0; idx--)
                {
                    Control ctlBar = _controls[idx];

                    ctlBar.Dispose();
                }
            }

            _controls.Clear();

            // Loop through and dispose all bars
            //
            if(disposing)
            {
                foreach(object barObj in this.Bars)
                {
                    IDisposable disposableBar = barObj as IDisposable;
                    if(disposableBar != null)
                        disposableBar.Dispose();
                }
            }

            // Now do core delete all
            //
            base.DeleteAll(disposing, controlMain);
        }

        /// <summary>
        /// Remove a docking bar.
        /// </summary>
        public override void RemoveBar(IDockableBar barImpl)
        {
            _controls.Remove((Control)barImpl.Control);
            base.RemoveBar(barImpl);
        }

        /// <summary>
        /// The collection of controls.
        /// </summary>
        internal Control.ControlCollection Controls
        {
            get
            {
                return _controls;
            }
            set
            {
                _controls = value;
            }
        }

        /// <summary>
        /// Returns the container control.
        /// </summary>
        /// <returns>The frame client as a Control.</returns>
        internal Control Container
        {
            get
            {
                return _control;
            }
        }

        /// <summary>
        /// Gets the outside rectangle of the chart (without any bars).
        /// </summary>
        public override Rectangle OutsideRectangle
        {
            get
            {
                return _control.DisplayRectangle;
            }
            set
            { }
        }

        // DATA MEMBERS
        //
        private  Control          _control   = null; // frame client control
        private  Control.ControlCollection _controls = null; // collection of controls
}
}
