/*
 * Hosts a DockableBar in a Windows Forms control that paints the bar and routes its keyboard and
 * mouse input. Each mouse event goes first to the chart configuration's event raisers, which can
 * mark it handled. Otherwise it goes to the current IDockableBarMouse handler, which is the bar
 * itself or, during a border drag, a BarResizeTracker that draws a reversible gray strip and
 * resizes the bar on release. The Dragging flag in bar.State marks that swap, and it is cleared on
 * button release or Escape. BarTooltip polls the bar for tooltip text with a timer that mouse
 * moves restart.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms
{
    /// <summary>
    /// The handler field is swapped for a resize tracker during a drag. hitElement keeps the
    /// element hit on mouse down so that up, click and double-click report it.
    /// </summary>
    sealed class DockableBarHost : Control 
    {
        private DockableBar bar;
        private IDockableBarMouse handler;
        private IChartConfig events;
        private BarTooltip mouseHandler;
        private IHitTestElement hitElement;

        public DockableBarHost(DockableBar bar)
        {
            // Passing -1 for both delays makes BarTooltip use the ToolTip's own InitialDelay and
            // leave AutoPopDelay at its default. The bar itself is the tip provider.
            mouseHandler = new BarTooltip(this, bar, -1, -1);
			SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.Selectable, false);

            // This runs before the bar field is assigned, so SetVisibleCore and OnVisibleChanged
            // see a null bar and skip their bar notifications.
            Visible = false;
            this.bar = bar;
            // This is null when the bar does not implement IDockableBarMouse, and every handler
            // call below checks for that.
            this.handler = bar as IDockableBarMouse;
            SetAmbientHandler(bar.Ambient as IChartConfig);
        }

	    protected override void Dispose(bool disposing)
	    {
		    if (disposing)
		    {
		        mouseHandler.Dispose();
		    }
		    base.Dispose(disposing);
	    }

        internal DockableBar GetDockBar()
        {
            return bar;
        }


        internal void ResetMouseState()
        {
            ResetMouseEventArgs();
        }


        internal void SetDoubleBuffered(bool doubleBuffered)
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer, doubleBuffered);
        }

        internal void SetAmbientHandler(IChartConfig ambient)
        {
            this.events = ambient;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            // Escape acts only mid-drag. The tracker erases its strip, then ResetMouse hands input
            // back to the bar without resizing.
            if (((bar.State & BarState.Dragging) != 0) && (e.KeyCode == Keys.Escape))
            {
                handler.OnCancel();
                ResetMouse();
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            HitTestEventArgs args = GetHitTestEventArgs(e);
            // The element is remembered so that mouse up, click and double-click report the
            // element under the press rather than under the release point.
            hitElement = args.Object as IHitTestElement;

            if (events != null && args != null)
            {
                events.RaiseMouseDown(args);

                if (args.Handled)
                    return;
            }

            // The handler gets the press next, and a true return consumes it before any resize can
            // begin.
            if (handler != null && handler.OnMouseDown(e))
                return;

            if ((bar.Flags & BarFlags.Resizeable) !=0)
            {
                // A resize starts only if the press lies within 4 pixels of the bar's resizable
                // edge; see NearBorder.
                BeginResize(e);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            HitTestEventArgs args = GetHitTestEventArgs(e, null);

            if (events != null && args != null)
            {
                events.RaiseMouseMove(args);

                if (args.Handled)
                {
                    args = null;
                    return;
                }
            }

            // Every move that gets past the event raisers either restarts the tooltip poll or
            // clears tips; see BarTooltip.TryClearTip.
            mouseHandler.TryClearTip();

            // Outside a drag, a pointer near the resizable edge gets the split cursor and is not
            // passed to the handler. SetResizer also sets the arrow cursor whenever the pointer is
            // away from the edge.
            if (((bar.Flags & BarFlags.Resizeable) != 0) && ((bar.State & BarState.Dragging) == 0) && SetResizer(e))
                return;

            if (handler != null)
            {
                handler.OnMouseMove(e);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            HitTestEventArgs args = GetHitTestEventArgs(e, hitElement);
            bool res;

            if (events != null && args != null)
            {
                events.RaiseMouseUp(args);

                if (args.Handled)
                {
                    args = null;
                    return;
                }
            }

            res = false;

            if (handler != null)
            {
                res = handler.OnMouseUp(e);
                // After a drag, this restores the bar as handler and clears Dragging. The tracker
                // always returns false, so a right release that ends a drag still reaches the
                // context menu check.
                ResetMouse();
            }

            if (!res && e.Button == MouseButtons.Right)
            {
                Point pos = new Point(e.X, e.Y);
                pos = PointToScreen(pos);
                // The menu position is converted to screen coordinates, and its target is the
                // element hit on mouse down.
                bar.Ambient.ShowContextMenu(pos, args.Object as IUIObject, true);
            }

            hitElement = null;
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (events != null)
                events.RaiseMouseClick(GetHitTestEventArgs(e, hitElement));
        }


        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);

            if (events != null)
                events.RaiseMouseDoubleClick(GetHitTestEventArgs(e, hitElement));
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            if (handler != null)
                handler.OnMouseEnter();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            // Leaving the control resets the poll interval to InitialDelay and hides any shown
            // tip.
            mouseHandler.RestartTimer();
            if (handler != null)
            {
                handler.OnMouseLeave();
            }
        }

        protected override void OnMouseHover(EventArgs e)
        {
            base.OnMouseHover(e);

            if (handler != null)
            {
                handler.OnMouseHover();
            }           
        }

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            // Frame layout is recomputed whenever the host gets another parent.
            bar.RecalcFrameLayout(true);
        }


        /// <summary>
        /// Every size change tells the bar its client area changed. The flag is false while the
        /// bar's IgnoreResize is set.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize (e);
            ((IDockableBar)bar).BarEvent(BarEvent.ChangeClient, !bar.IgnoreResize);
        }


        protected override void OnPaint(PaintEventArgs e)
        {
            IGraphicsEx gr = new GraphicsEx(e.Graphics);
            // A new GraphicsEx wrapper is made for each paint, and the bar draws every part.
            // OnPaintBackground below is empty, so nothing else paints the client area.
            bar.PaintInternal(gr, PaintBar.All);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            //do nothing
        }


        private void ResetMouse()
        {
            // This acts only mid-drag, since otherwise the handler is already the bar.
            if ((bar.State & BarState.Dragging) != 0)
            {
                handler = bar as IDockableBarMouse;
                bar.State &= ~BarState.Dragging;
            }
        }


        private Rectangle GetDisplayRect() 
        {
            Rectangle rect;

            rect = ClientRectangle;

            // An empty client area is returned unchanged rather than deflated by the bar.
            if (rect.Width == 0 || rect.Height == 0)
                return rect;

            bar.DeflateRect(ref rect, false);
            return rect;
        }

		/// <summary>
		/// Tests whether the pointer is within 4 pixels of the edge the bar resizes from. For a
		/// vertical bar that edge is x = 0, or the bar's client width when docked Left. For a
		/// horizontal bar it is y = 0, or the client height when docked Top.
		/// </summary>
		bool NearBorder(int mouseX, int mouseY) 
		{
			int pos = 0;
			int mousePos;

			bool vertical = bar.IsVertical;
			if (vertical)
			{
				if (bar.Dock == DockArea.Left)
				{
					Rectangle rect2;
					rect2 = bar.ClientRectangle;
					pos = rect2.Width;
				}

				mousePos = mouseX;
			}
			else
			{
				if (bar.Dock == DockArea.Top)
				{
					Rectangle rect;
					rect = bar.ClientRectangle;
					pos = rect.Height;
				}

				mousePos = mouseY;
			}

			// For example, a left-docked bar 150 wide with the pointer at x = 148 gives |148 -
			// 150| = 2, so it is near. At x = 146 the distance is 4, which is not near.
			return Math.Abs(mousePos - pos) < 4;
		}


        protected override void OnVisibleChanged(EventArgs e)
        {
            if (bar != null)
            {
                bar.RecalcFrameLayout(true);
            }
        }


        protected override void SetVisibleCore(bool value)
        {
            // The bar learns the new visibility before the base control applies it.
            if (bar != null)
            {
                ((IDockableBar)bar).BarEvent(BarEvent.VisibleChanged, value);
            }

            base.SetVisibleCore(value);
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            base.OnHandleDestroyed(e);
            // The timer is stopped and disposed here, so no poll tick runs after the window handle
            // is gone.
            mouseHandler.StopTimer();
        }

        public override Rectangle DisplayRectangle
        {
            get
            {
                return GetDisplayRect();
            }
        }


        private void BeginResize(MouseEventArgs e)
        {
            if (NearBorder(e.X, e.Y))
            {
                // The tracker replaces the handler for the rest of the drag, until ResetMouse puts
                // the bar back.
                handler = new BarResizeTracker(bar, e.X, e.Y);
                bar.State |= BarState.Dragging;
            }
        }


        private bool SetResizer(MouseEventArgs e)
        {
            if (NearBorder(e.X, e.Y))
            {
                Cursor = bar.IsVertical ? Cursors.VSplit : Cursors.HSplit;
                return true;
            }

            Cursor = Cursors.Arrow;
            return false;
        }


		HitTestEventArgs GetHitTestEventArgs(MouseEventArgs e)
		{
			IHitTestElement element;
			do
			{
				// Hit testing runs only for points inside the bar. Elsewhere the args carry a null
				// element.
				if (bar.ContainsPoint(e.X, e.Y))
				{
					element = ((IHitTest)bar).HitTest(e.X, e.Y);
					break;
				}
				element = null;
			} while(false);
			return GetHitTestEventArgs(e, element);
		}

		HitTestEventArgs GetHitTestEventArgs(MouseEventArgs e, IHitTestElement element)
		{
			return new HitTestEventArgs(e, this, element);
		}
    }


    /// <summary>
    /// A Windows Forms timer that drives the tooltip poll. SetInterval always stops it, and
    /// CheckForToolTip calls SetInterval on each tick, so each Start yields one poll.
    /// </summary>
    sealed class TooltipTimer : Timer, IToolTipTimer
    {
        public TooltipTimer(EventHandler eventHandler, int interval)
        {
            Interval = interval;
            Tick += eventHandler;
        }


        void IToolTipTimer.SetInterval(int interval, bool destroy)
        {
            Stop();

            // An interval of -1 keeps the current interval.
            if (interval != -1)
                Interval = interval;

            if (destroy)
                Dispose();
        }


        void IToolTipTimer.Start()
        {
            Start();
        }

        int IToolTipTimer.Interval
        {
            get { return Interval; }
            set { Interval = value; }
        }
    }


    /// <summary>
    /// Shows tooltips for a control by asking an ITipProvider for text at the pointer whenever the
    /// one-shot timer fires. Mouse moves restart the timer through TryClearTip.
    /// </summary>
    sealed class BarTooltip : IDisposable
    {
        private ToolTip toolTip;
        private IToolTipTimer timer;
        private string toolTipText;
        private bool toolTipViaTimer;
        private Control ctl;
        private ITipProvider iToolTip;

        public BarTooltip(Control control, ITipProvider iToolTip, int startDelay, int autoPopDelay)
        {
            this.ctl = control;
            this.iToolTip = iToolTip;

            toolTip = new ToolTip();
            toolTip.Active = true;
            toolTip.ShowAlways = true;

            if (autoPopDelay > 0)
                toolTip.AutoPopDelay = autoPopDelay;

            // A negative start delay means the ToolTip's InitialDelay is used as the first poll
            // interval.
            if (startDelay < 0)
                startDelay = toolTip.InitialDelay;

            timer = new TooltipTimer(new EventHandler(CheckForToolTip), startDelay);
        }


        public void Dispose()
        {
            toolTip.Dispose();

            if (timer != null)
            {
                timer.Dispose();
                timer = null;
            }
        }


        public void SetTip(string toolTip)
        {
            // This flag is read by TryClearTip so that the next mouse move does not disturb the
            // tip just set.
            toolTipViaTimer = true;
            toolTipText = toolTip;
            this.toolTip.SetToolTip(ctl, toolTip);
        }


        public void ShowTip(string toolTip)
        {
            toolTipViaTimer = true;
            toolTipText = toolTip;

            Point pt = ctl.PointToClient(Control.MousePosition);
            // The tip is placed 1 pixel right of and 21 pixels below the pointer in client
            // coordinates. A pointer at (40, 10) shows the tip at (41, 31).
            pt.Offset(1, 21);
            this.toolTip.Show(toolTip, ctl, pt);
        }


        public void HideTip()
        {
            toolTipText = null;

            // Any exception from Hide is ignored.
            try
            {
                this.toolTip.Hide(ctl);
            }
            catch
            {
            }
        }


        /// <summary>
        /// Runs on each timer tick and reads the text for the current pointer position.
        /// </summary>
        void CheckForToolTip(object sender, EventArgs e)
        {
            Point pt = ctl.PointToClient(Control.MousePosition);
            string tip = iToolTip.GetToolTip(pt);
            int timeout;

            // With no text, any tip is hidden and the next interval is InitialDelay. With text,
            // the next interval is ReshowDelay.
            if (string.IsNullOrEmpty(tip))
            {
                HideTip();
                timeout = this.toolTip.InitialDelay;
            }
            else
            {
                // The tip is set only when its text changes, which leaves a tip that is already
                // showing untouched.
                if (toolTipText != tip)
                    SetTip(tip);

                timeout = this.toolTip.ReshowDelay;
            }

            // SetInterval also stops the timer, and the next TryClearTip restarts it.
            if (timer != null)
                timer.SetInterval(timeout, false);
        }


        public void StopTimer()
        {
            if (timer != null)
            {
                // Passing -1 keeps the interval, and true disposes the timer. Nulling the field
                // makes later timer calls skip.
                timer.SetInterval(-1, true);
                timer = null;
            }
        }


        public bool TryClearTip()
        {
            // The first call after SetTip or ShowTip only clears the flag and returns true.
            if (toolTipViaTimer)
            {
                toolTipViaTimer = false;
                return true;
            }

            // When the provider's CheckMouse returns false, all tips are removed. Otherwise the
            // poll is started.
            if (!iToolTip.CheckMouse())
            {
                toolTip.RemoveAll();
            }
            else if (timer != null)
            {
                timer.Start();
            }

            return false;
        }


        public void Rebind(Control ctl, object iToolTip)
        {
            this.ctl = ctl;
            this.iToolTip = iToolTip as ITipProvider;
        }

        public void RestartTimer()
        {
            if (timer != null)
            {
                timer.SetInterval(toolTip.InitialDelay, false);
            }

            HideTip();
        }
    }

    /// <summary>
    /// Runs a border drag. It shows a 4-pixel reversible strip that follows the pointer, then
    /// applies the size change to the bar on release.
    /// </summary>
    sealed class BarResizeTracker : IDockableBarMouse
    {
        private const int MinSize = 10;
        private DockableBar bar;
        private Rectangle rectangle;
        private int startPos;
        private int lastPos;


        public BarResizeTracker(DockableBar bar, int mouseX, int mouseY)
        {
            this.bar = bar;
            // The rectangle is kept in screen coordinates because FillReversibleRectangle draws on
            // the screen.
            rectangle = bar.Control.RectangleToScreen(bar.Control.ClientRectangle);

            if (bar.IsVertical)
            {
                // For a left-docked bar the strip sits at the right edge. For a right-docked bar
                // it keeps the client rectangle's X, which is the left edge.
                if (bar.Dock == DockArea.Left)
                    rectangle.X = rectangle.Right - 4;

                rectangle.Width = 4;
                startPos = mouseX;
            }
            else
            {
                if (bar.Dock == DockArea.Top)
                    rectangle.Y = rectangle.Bottom - 4;

                rectangle.Height = 4;
                startPos = mouseY;
            }
            lastPos = this.startPos;

            // This draws the strip. Drawing the same rectangle again inverts those pixels back,
            // which erases it.
            ControlPaint.FillReversibleRectangle(rectangle, Color.Gray);

            try
            {
                bar.Control.Focus();
            }
            catch (System.Security.SecurityException)
            {
            }
        }


        bool IDockableBarMouse.OnMouseDown(MouseEventArgs e)
        {
            return false;
        }


        bool IDockableBarMouse.OnMouseMove(MouseEventArgs e)
        {
            // The offset is nonzero only along the bar's resize axis. lastPos tracks the previous
            // pointer position for the next delta.
            Point offset = new Point(0,0);
            int mouseX = e.X;
            int mouseY = e.Y;

            if (bar.IsVertical)
            {
                offset.X = mouseX - lastPos;
                lastPos = mouseX;
                bar.Control.Cursor = Cursors.VSplit;
            }
            else
            {
                offset.Y = mouseY - lastPos;
                lastPos = mouseY;
                bar.Control.Cursor = Cursors.HSplit;
            }

            if (offset.IsEmpty)
            {
                return false;
            }
            else
            {
                // The strip is erased at its old place, moved by the delta and redrawn.
                ControlPaint.FillReversibleRectangle(rectangle, Color.Gray);
                rectangle.Offset(offset);
                ControlPaint.FillReversibleRectangle(rectangle, Color.Gray);
            }

            return false;
        }


        bool IDockableBarMouse.OnMouseUp(MouseEventArgs e)
        {
            // The strip is erased first, so even an unchanged release leaves no trace.
            ControlPaint.FillReversibleRectangle(rectangle, Color.Gray);

            int mouseX = e.X;
			int mouseY = e.Y;

			Rectangle rect = bar.DisplayRectangleWithBorders;
			if (bar.IsVertical)
			{
				if (mouseX == this.startPos)
					return false;

				// For a left-docked bar 150 wide, with startPos 149 and a release at 100, diff is
				// -49 and the new width is 101.
				int diff = mouseX - this.startPos;
				if (bar.Dock == DockArea.Right)
					diff = -diff;
				int width = rect.Width + diff;
			    // The result is never below MinSize. A drag that would give 3 gives 10.
			    rect.Width = Math.Max(width, MinSize);
			}
			else
			{
				if (mouseY == this.startPos)
					return false;

				int diff = mouseY - this.startPos;
				if (bar.Dock == DockArea.Bottom)
					diff = -diff;
				int height = rect.Height + diff;
			    rect.Height = Math.Max(height, MinSize);
			}

            bar.DisplayRectangleWithBorders = rect;
            bar.AutoSize = false;
            // The new size is applied through a frame layout pass.
            bar.RecalcFrameLayout(false);
            return false;
        }


        void IDockableBarMouse.OnMouseLeave()
        {
            //do nothing
        }


        void IDockableBarMouse.OnMouseHover()
        {
            //do nothing
        }


        void IDockableBarMouse.OnMouseEnter()
        {
            //do nothing
        }


        void IDockableBarMouse.OnCancel()
        {
            // Cancelling only erases the strip and leaves the bar's size unchanged.
            ControlPaint.FillReversibleRectangle(rectangle, Color.Gray);
        }
    }
}
