/*
 * Draws a chart inside a Windows Forms control and turns mouse input into chart actions: hit
 * testing, tooltips, highlighting, zoom or crosshair dragging, pane resizing, link clicks and
 * context menus. Painting goes through the chart's frame and paint context, either straight to the
 * screen or into a cached bitmap that is reused until the NeedProcessRepaint flag is set on the
 * scale info shared with the chart. Mouse-down records the object under the cursor as the pressed
 * object and, for a single left click, may start a drag; mouse-move feeds the dragged object;
 * mouse-up ends the drag, opens a context menu or follows a link, then clears the pressed object.
 * The control is also the fallback hit-test result and its own drag object, drawing a reversible
 * zoom frame or crosshair lines on screen.
 */
using System;
using System.Drawing;
using System.Security;
using System.Windows.Forms;
using DravoTec.WinForms.Internal;
using DravoTec.WinForms.Internal.Highlight;
using DravoTec.WinForms.Internal.UI;
namespace DravoTec.WinForms
{
	/// <summary>
	/// Implements the hit-test, highlight, tooltip and tracking interfaces itself so it can stand
	/// in for the background whenever no chart element is under the cursor.
	/// </summary>
	internal sealed class ChartSurface :
		Control,
		IHitTest,
		IHighlightSource,
		SettingsSource,
		ITipProvider,
		IUIObjectTrack
	{
		/// <summary>
		/// State of a drag begun in BeginMouseTrack: Zoom when the chart's Zoom flag is on, Scroll
		/// (crosshairs) otherwise, and None outside a drag.
		/// </summary>
		private enum TrackMode
		{
			None,
			Scroll,
			Zoom
		}

		private Chart chart;

		private IAmbient ambient;

		/// <summary>
		/// Taken once in the constructor; its m_pendingUpdates flags decide whether the cached
		/// bitmap can be reused, and its rectangles bound zooming and the crosshair.
		/// </summary>
		private ScaleInfoBase scaleInfo;

		/// <summary>
		/// Client area less the border computed in OnResize; returned by DisplayRectangle.
		/// </summary>
		private Rectangle displayRect;

		/// <summary>
		/// Written by every ObjectAt call and reported by HitType when no drag is active.
		/// </summary>
		private HitType hitType;

		/// <summary>
		/// Element under the cursor at mouse-down, or the pane boundary if one was found; read by
		/// mouse-up, click, double-click and the context menu, and cleared at the end of mouse-up.
		/// </summary>
		private IUIObject pressedObject;

		/// <summary>
		/// Non-null only during a left-button drag; while set, mouse-down is ignored, tooltips
		/// don't follow the mouse and moves go to it.
		/// </summary>
		private IUIObjectTrack trackObject;

		private BarTooltip toolTip;

		/// <summary>
		/// Set when a mouse extension handles a move, so tooltips and hover highlighting stay off
		/// until an unhandled move or a mouse-up.
		/// </summary>
		private bool tipSuppressed;

		private TrackMode trackMode;

		private Rectangle zoomRect;

		private Point trackStart;

		/// <summary>
		/// Point.Empty means no crosshair has been drawn yet in this drag.
		/// </summary>
		private Point trackLast;

		private CreditBanner creditBanner;

		/// <summary>
		/// Refreshed on each mouse-move while pane resizing is allowed; mouse-down presses it
		/// instead of the hit element.
		/// </summary>
		private PaneBoundaryTrack paneTrack;

		private HighlightEventHandler highlightHandler;

		private IHighlightManager highlightManager;

		/// <summary>
		/// Created lazily; holds this control itself when unmanaged code can't be enabled.
		/// </summary>
		private Control commandMenu;

		private Cursor zoomCursor;

		private Bitmap cachedImage;

		public ChartSurface(Chart chart)
		{
			SuspendLayout();
			this.chart = chart;
			this.ambient = chart;
			this.scaleInfo = this.ambient.ScaleInfo;
			// Opaque with AllPaintingInWmPaint means OnPaint covers every pixel with no background
			// erase; the second call then switches double buffering back off, and it stays off
			// until the credit banner turns it on.
			SetStyle(ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.StandardClick | ControlStyles.StandardDoubleClick | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.Selectable | ControlStyles.OptimizedDoubleBuffer, false);
			// The control is both the owner and the ITipProvider the tooltip asks for text and for
			// whether to follow the mouse.
			this.toolTip = new BarTooltip(this, this, 2000, 30000);
			this.highlightManager = this.chart.Highlight;
			// From here on, every highlight change that isn't a transition requests a repaint.
			this.EnableHighlight(true);
			this.zoomCursor = new Cursor(typeof(ChartSurface), "Res.ZoomCursor.ico");
			ResumeLayout();
		}


		protected override void Dispose(bool disposing)
		{
			// The cached bitmap is released on either path; the tooltip only when disposing is
			// true.
			if (this.cachedImage != null)
			{
				this.cachedImage.Dispose();
				this.cachedImage = null;
			}
			if (disposing)
			{
				this.toolTip.Dispose();
			}
			this.zoomCursor.Dispose();
			base.Dispose(disposing);
		}


		/// <summary>
		/// Asks the element under the point; returns false when that element doesn't implement
		/// IHighlightObject.
		/// </summary>
		bool IHighlightSource.IsHighlight(Chart chart, Point point, HighlightEventArgs e)
		{
			IUIObject uIObject = this.ObjectAt(point.X, point.Y);
			IHighlightObject highlightObject = uIObject as IHighlightObject;
			if (highlightObject != null)
			{
				return highlightObject.IsHighlight(this.chart, uIObject.ContextData, e);
			}
			return false;
		}

		void IHighlightSource.ResetMouse()
		{
			this.ResetMouseEventArgs();
		}

		/// <summary>
		/// The delegate is kept so the false branch removes the same instance that was added.
		/// </summary>
		private void EnableHighlight(bool activate)
		{
			if (activate)
			{
				if (this.highlightHandler == null)
				{
					this.highlightHandler = new HighlightEventHandler(this.OnHighlighted);
				}
				this.highlightManager.Highlighted += this.highlightHandler;
				return;
			}
			this.highlightManager.Highlighted -= this.highlightHandler;
			this.highlightHandler = null;
		}


		/// <summary>
		/// Transition-mode events are ignored; any other mode marks the chart for a full process
		/// repaint.
		/// </summary>
		private void OnHighlighted(object sender, HighlightEventArgs e)
		{
			HighlightModes mode = e.Mode;
			if ((mode & HighlightModes.Transition) != 0)
			{
				return;
			}
			this.RequestProcessRepaint();
		}


		/// <summary>
		/// Returns null while an extension owns the mouse moves; otherwise the hit element's tip
		/// text goes through the chart's GetTip event, whose handler may replace it. ObjectAt never
		/// returns null, so GetString is always callable.
		/// </summary>
		string ITipProvider.GetToolTip(Point point)
		{
			if (this.tipSuppressed)
			{
				return null;
			}
			IUIObject uIObject = this.ObjectAt(point.X, point.Y);
			string @string = uIObject.GetString(UIString.TextTip);
			GetTipEventArgs getTipEventArgs = new GetTipEventArgs(uIObject, @string);
			this.chart.OnGetTip(getTipEventArgs);
			return getTipEventArgs.Text;
		}


		/// <summary>
		/// Tooltips follow the mouse only when the chart enables them and no drag is in progress.
		/// </summary>
		bool ITipProvider.CheckMouse()
		{
			return this.chart.ToolTips && this.trackObject == null;
		}


		/// <summary>
		/// A SecurityException from the tooltip is swallowed, so under restricted permissions the
		/// tip simply doesn't appear; HideTip and UpdateTip do the same.
		/// </summary>
		internal void ShowTip(string text)
		{
			try
			{
				this.toolTip.ShowTip(text);
			}
			catch (SecurityException)
			{
			}
		}


		internal void HideTip()
		{
			try
			{
				this.toolTip.HideTip();
			}
			catch (SecurityException)
			{
			}
		}


		internal void UpdateTip(string text)
		{
			try
			{
				this.toolTip.SetTip(text);
			}
			catch (SecurityException)
			{
			}
		}



		protected override void OnPaint(PaintEventArgs e)
		{
			Rectangle rectangle;
			bool flag;
			IGraphicsEx graphicsEx;
			// Nothing is drawn while the chart serializes.
			if (this.chart.IsSerializing)
			{
				return;
			}

			rectangle = ClientRectangle;
			// A zero-sized client area would make the Bitmap constructor throw, so painting stops
			// here.
			if (rectangle.Width == 0 || rectangle.Height == 0)
			{
				return;
			}
			// With CacheImage the chart renders into an off-screen bitmap; a paint with
			// NeedProcessRepaint clear, such as one caused only by the credit banner, just copies
			// that bitmap and redraws the overlay.
			flag = this.chart.HasChartStyle(ChartStyles.CacheImage);
			if (flag)
			{
				if (this.cachedImage != null)
				{
					if ((this.scaleInfo.m_pendingUpdates & RepaintFlags.NeedProcessRepaint) == 0)
					{
						e.Graphics.DrawImage(this.cachedImage, rectangle.Location);
						this.PaintOverlay(e.Graphics);
						return;
					}
					this.cachedImage.Dispose();
				}
				// A fresh bitmap at the current client size replaces any old one whenever a full
				// repaint is pending.
				this.cachedImage = new Bitmap(rectangle.Width, rectangle.Height);
				Graphics imageGraphics = Graphics.FromImage(this.cachedImage);
				graphicsEx = new GraphicsEx(imageGraphics);
			}
			else
			{
				graphicsEx = new GraphicsEx(e.Graphics, false);
			}
			// PaintInClient may shrink the rectangle for the frame; the scale info uses the
			// shrunken rectangle.
			PaintBar paintOptions = this.chart.Frame.PaintInClient(graphicsEx, ref rectangle, PaintBar.NotificationEnterStats);
			// Scale info is recomputed from the frame-reduced rectangle before the paint context
			// draws the chart.
			this.ambient.UpdateScaleInfo(graphicsEx, false, rectangle);
			paintOptions |= PaintBar.Flags;
			// always update the background line colors
			paintOptions |= PaintBar.LinesColor;
			this.chart.CreatePaintContext(paintOptions, graphicsEx);
			if (flag)
			{
				// The finished bitmap reaches the screen before the overlay, so the overlay lies
				// on top.
				e.Graphics.DrawImage(this.cachedImage, ClientRectangle.Location);
			}
			// Clearing the flag lets the next paint reuse the cached bitmap.
			this.scaleInfo.m_pendingUpdates &= ~RepaintFlags.NeedProcessRepaint;
			this.PaintOverlay(e.Graphics);
			graphicsEx.Dispose();
		}


		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			this.displayRect = ClientRectangle;
			IFrame frame = this.chart.Frame;
			// The border is taken out of DisplayRectangle only when the frame doesn't draw a full
			// border; the inner rectangle from RecalcLayout is discarded.
			if (!frame.FullBorder)
			{
				IAdornment border = frame.Border;
				if (border != null)
				{
					Rectangle innerRect = this.displayRect;
					border.RecalcLayout(AdornmentItem.OwnerControl, ref this.displayRect, ref innerRect, 0);
				}
			}
			// A new size needs both a scale recalculation and a full repaint.
			this.chart.RepaintFor(
				RepaintFlags.NeedUpdateScaleInfo |
				RepaintFlags.NeedProcessRepaint);
		}


		private void RequestProcessRepaint()
		{
			this.chart.RepaintFor(RepaintFlags.NeedProcessRepaint);
		}
		/// <summary>
		/// Hit tests through a fresh GalleryPaintMark and records the hit type as a side effect;
		/// when nothing is hit the surface itself is returned, so callers never get null.
		/// </summary>
		public IUIObject ObjectAt(int x, int y)
		{
			GalleryPaintMark hitTester = new GalleryPaintMark(this.chart, true, true);
			IUIObject uIObject = hitTester.HitTest(x, y, out this.hitType);
			if (uIObject == null)
			{
				uIObject = this;
			}
			return uIObject;
		}
		IHitTestElement IHitTest.HitTest(int x, int y)
		{
			return this.ObjectAt(x, y);
		}
		/// <summary>
		/// The watermark and the credit banner are drawn only while the banner is shown.
		/// </summary>
		private void PaintOverlay(Graphics graphics)
		{
			if (this.creditBanner != null)
			{
				GalleryPaintMark.DrawWatermark(new GraphicsEx(graphics), this.chart, 0.4f);
				this.creditBanner.Draw(graphics);
			}
		}
		/// <summary>
		/// Returns whether mouse-down may go on: any click while the banner is shown hides it and
		/// goes on, a credits click shows it and stops, any other click goes on.
		/// </summary>
		private bool ProcessCreditBanner(MouseEventArgs e)
		{
			if (this.creditBanner != null)
			{
				this.HideCreditBanner();
				return true;
			}
			if (ChartHelpers.IsCreditsClick(e))
			{
				this.ShowCreditBanner();
				return false;
			}
			return true;
		}
		private void ShowCreditBanner()
		{
			// Double buffering is on while the banner shows; HideCreditBanner restores it from the
			// chart's DoubleBuffer style.
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			this.creditBanner = new CreditBanner(this, this.ambient, 2, 30000);
			this.Invalidate();
		}
		private void HideCreditBanner()
		{
			this.creditBanner.Dispose();
			this.SetStyle(ControlStyles.OptimizedDoubleBuffer, ((this.chart.ExtraStyle & ChartStyles.DoubleBuffer) != 0));
			this.creditBanner = null;
			// Refresh repaints at once so the banner disappears before further input is handled.
			this.Refresh();
		}
		/// <summary>
		/// Drops any drag without calling EndMouseTrack, so no zoom is applied.
		/// </summary>
		internal void ResetTrack()
		{
			this.ResetTrackCursor();
			this.tipSuppressed = false;
			this.trackMode = TrackMode.None;
			this.trackObject = null;
		}

		/// <summary>
		/// The surface itself is returned when nothing is pressed.
		/// </summary>
		internal IUIObject ActiveObject()
		{
			if (this.pressedObject != null)
			{
				return this.pressedObject;
			}
			return this;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (this.chart.License.b())
			{
				UpgradeAdornment.ShowUpgradeDialog(this.chart);
				return;
			}
			// A press during an active drag is ignored.
			if (this.trackObject != null)
			{
				return;
			}
			this.chart.Focus();
			if (!this.ProcessCreditBanner(e))
			{
				return;
			}
			// A mouse extension that reports the event handled ends processing before any hit
			// test.
			if (
				this.chart.ShouldSerializeExtensions() &&
				this.chart.Extensions.InvokeExtensionMethod(
					ExtensionKind.Mouse,
					IMouseXMethod.MouseDown,
					new object[] { e }))
			{
				return;
			}
			IUIObject iUIObject = this.ObjectAt(e.X, e.Y);
			HitTestEventArgs hitTestEventArgs = new HitTestEventArgs(e, this, iUIObject);
			int clicks = ChartHelpers.ClickCount(e);
			// The chart's MouseDown handler can set Handled to stop the surface's own handling.
			this.chart.OnMouseDown(hitTestEventArgs);
			if (hitTestEventArgs.Handled)
			{
				return;
			}
			this.chart.SetHighlightLock(false);
			// A pane boundary found on the last mouse-move takes precedence over the hit element.
			if (this.paneTrack != null)
			{
				iUIObject = this.paneTrack;
			}
			this.pressedObject = iUIObject;
			this.trackObject = null;
			// Tracking starts only for a single left click (ClickCount 1); another button or a double
			// click keeps just the pressed object for mouse-up.
			if (e.Button != MouseButtons.Left || clicks != 1)
			{
				return;
			}
			// When zoom or crosshairs are on and the hit element won't track, highlight is cleared
			// and the surface takes the press; its MouseTrack accepts zoom inside the plot
			// rectangle and crosshairs anywhere.
			if ((this.chart.Zoom || this.chart.Crosshairs) &&
				!iUIObject.MouseTrack(e.X, e.Y))
			{
				this.highlightManager.ClearHighlight(null);
				this.pressedObject = this;
			}
			// Only an object whose MouseTrack accepts the point becomes the drag object, cast to
			// IUIObjectTrack; the cursor follows the direction BeginMouseTrack returns.
			if (
				this.pressedObject.MouseTrack(e.X, e.Y))
			{
				this.trackObject = (IUIObjectTrack)this.pressedObject;
				this.SetTrackCursor(this.trackObject.BeginMouseTrack(e.X, e.Y));
			}
		}
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			// During a drag only the left button's release is handled.
			if (this.trackObject != null && e.Button != MouseButtons.Left)
			{
				return;
			}
			if (
				this.chart.ShouldSerializeExtensions() &&
				this.chart.Extensions.InvokeExtensionMethod(
					ExtensionKind.Mouse,
					IMouseXMethod.MouseUp,
					new object[] { e }))
			{
				return;
			}
			this.tipSuppressed = false;
			HitTestEventArgs hitTestEventArgs = new HitTestEventArgs(e, this, this.pressedObject);
			this.chart.OnMouseUp(hitTestEventArgs);
			// Stops when the chart's handler consumed the event or no press was recorded, as when
			// mouse-down returned early.
			if (hitTestEventArgs.Handled || this.pressedObject == null)
			{
				return;
			}
			// A left release clears the highlight and has the manager ignore this surface.
			if (e.Button == MouseButtons.Left &&
				this.highlightManager != null)
			{
				this.highlightManager.ClearHighlight(null);
				this.highlightManager.Ignore(this);
			}
			// A right release opens the context menu for the pressed object; any other release
			// ends a drag if one is active, or else follows the pressed element's URL when the
			// chart has links.
			if (e.Button == MouseButtons.Right)
			{
				this.ShowContextMenu(new Point(e.X, e.Y), this.pressedObject, false);
			}
			else if (this.trackObject != null)
			{
				this.trackObject.EndMouseTrack(e.X, e.Y);
				this.ResetTrackCursor();
				this.trackObject = null;
			}
			else if (((ILinkHost)this.ambient).HasUrls &&
				this.pressedObject.GetValue(UIValue.Url) != null)
			{
				this.chart.OnProcessUrl(this.pressedObject);
			}
			this.pressedObject = null;
		}
		protected override void OnMouseMove(MouseEventArgs e)
		{
			HitTestEventArgs hitTestEventArgs;
			IUIObject iUIObject;
			base.OnMouseMove(e);
			// Tips stay suppressed after an extension-handled move until the next unhandled move
			// or mouse-up.
			if (
				this.chart.ShouldSerializeExtensions() &&
				this.chart.Extensions.InvokeExtensionMethod(ExtensionKind.Mouse, IMouseXMethod.MouseMove, new object[] { e }))
			{
				this.tipSuppressed = true;
				return;
			}
			this.tipSuppressed = false;
			// The chart's handler receives the drag object, which is null outside a drag.
			hitTestEventArgs = new HitTestEventArgs(e, this, this.trackObject);
			this.chart.OnMouseMove(hitTestEventArgs);
			if (hitTestEventArgs.Handled)
			{
				return;
			}
			if (this.trackObject != null)
			{
				this.trackObject.MouseTracking(e.X, e.Y);
				return;
			}
			// When TryClearTip returns true the rest of this move is skipped.
			if (this.toolTip.TryClearTip())
			{
				return;
			}
			if (this.highlightManager != null)
			{
				this.highlightManager.OnMouseMove(e.X, e.Y, this);
			}
			// The pane boundary under the cursor is looked up on every move; finding one shows the
			// split cursor and skips the link check.
			if (this.chart.IsChangeAllowed(AllowChanges.ResizePanes))
			{
				if (this.paneTrack != null)
				{
					this.ResetTrackCursor();
				}
				this.paneTrack = this.chart.Panes.FindTrackAt(e.X, e.Y);
				if (this.paneTrack != null)
				{
					this.SetSplitCursor();
					return;
				}
			}
			if (!((ILinkHost)this.ambient).HasUrls)
			{
				return;
			}
			// The hand cursor appears only over an element other than the surface whose URL has a
			// non-null FinalUrl; otherwise the cursor resets.
			iUIObject = this.ObjectAt(e.X, e.Y);
			ILink link = null;
			if (iUIObject != this)
			{
				link = iUIObject.GetValue(UIValue.Url) as ILink;
				if (link != null &&
					link.FinalUrl == null)
				{
					link = null;
				}
			}
			if (link != null)
			{
				this.SetHandCursor();
				return;
			}
			this.ResetTrackCursor();
		}
		/// <summary>
		/// Passes the object recorded at mouse-down to the chart's click handler; the double-click
		/// handler below does the same.
		/// </summary>
		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);
			this.chart.OnMouseClick(new HitTestEventArgs(e, this, this.pressedObject));
		}
		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			base.OnMouseDoubleClick(e);
			this.chart.OnMouseDoubleClick(new HitTestEventArgs(e, this, this.pressedObject));
		}
		/// <summary>
		/// During a drag the surface reports a split hit type, vertical for scroll and horizontal
		/// for zoom, instead of the last hit-test result.
		/// </summary>
		HitType IHitTestElement.HitType
		{
			get
			{
				HitType result;
				switch (this.trackMode)
				{
					case TrackMode.Scroll:
						result = HitType.SplitVertical;
						break;
					case TrackMode.Zoom:
						result = HitType.SplitHorizontal;
						break;
					default:
						result = this.hitType;
						break;
				}
				return result;
			}
		}
		object IHitTestElement.ContextData
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// Enables EditTitle only when titles may change and the first title, if any, isn't rich
		/// text; ShowContextMenu uses the returned number to pick the menu and treats -1 as no
		/// menu.
		/// </summary>
		int IUIObject.GetCommandMenu()
		{
			ICommand command = this.ambient.GetCommand(CommandId.EditTitle);
			command.Enabled =
				this.chart.IsChangeAllowed(AllowChanges.Titles) &&
				(this.chart.Titles.Count == 0 ||
				!this.chart.Titles[0].RichText);
			return 34;
		}
		void IUIObject.OnCommandEvent(object sender, CommandsEventArgs e, ref bool ackBool)
		{
		}
		string IUIObject.GetString(UIString element)
		{
			return string.Empty;
		}
		/// <summary>
		/// Gives the chart's background color, black text and null for anything else, so the
		/// surface has no URL.
		/// </summary>
		object IUIObject.GetValue(UIValue element)
		{
			if (element == UIValue.BackColor)
			{
				return
					this.chart.BackColor;
			}
			if (element != UIValue.TextColor)
			{
				return null;
			}
			return Color.Black;
		}
		bool IUIObject.MouseTrack(int x, int y)
		{
			return (this.chart.Zoom && this.ambient.ScaleInfo.m_rcChart.Contains(x, y)) || this.chart.Crosshairs;
		}
		/// <summary>
		/// trackLast is left empty so no crosshair is drawn until the first move; Undefined matches
		/// no case in SetTrackCursor, so the cursor stays as set here.
		/// </summary>
		UITrackDirection IUIObjectTrack.BeginMouseTrack(int x, int y)
		{
			this.trackStart = new Point(x, y);
			this.zoomRect = new Rectangle(x, y, 0, 0);
			this.trackMode = this.chart.Zoom ? TrackMode.Zoom : TrackMode.Scroll;
			this.trackLast = Point.Empty;
			if (this.trackMode == TrackMode.Zoom)
			{
				this.SetZoomCursor();
			}
			return UITrackDirection.Undefined;
		}
		void IUIObjectTrack.MouseTracking(int x, int y)
		{
			string text;
			this.HideTip();
			// The first DrawTrackerSafe erases the previous frame or crosshair by drawing it
			// again; the second draws the new one.
			this.DrawTrackerSafe();
			// The zoom frame is centered on the start point with half sizes equal to the distance
			// moved: starting at (100,100) and moving to (130,110) gives x 70, y 90, 60 by 20.
			int halfWidth = Math.Abs(this.trackStart.X - x);
			int halfHeight = Math.Abs(this.trackStart.Y - y);
			// Shift makes the frame square using the smaller half size: the same move gives x 90,
			// y 90, 20 by 20.
			if ((Control.ModifierKeys & Keys.Shift) != 0)
			{
				if (halfWidth >= halfHeight)
				{
					halfWidth = halfHeight;
				}
				else
				{
					halfHeight = halfWidth;
				}
			}
			this.zoomRect = new Rectangle(this.trackStart.X - halfWidth, this.trackStart.Y - halfHeight, halfWidth * 2, halfHeight * 2);
			// Clipping to the plot rectangle keeps the zoom inside the chart area.
			this.zoomRect.Intersect((Rectangle)this.scaleInfo.m_rcChart);
			this.trackLast = new Point(x, y);
			this.DrawTrackerSafe();
			if (this.trackMode != TrackMode.Scroll || !this.chart.ToolTips)
			{
				return;
			}
			// In a horizontal layout the X axis runs vertically, so the coordinates are swapped
			// before converting pixels to values.
			if (this.scaleInfo.m_bHorizontal)
			{
				ChartHelpers.Swap(ref x, ref y);
			}
			text = string.Format(this.chart.Culture,
				"{0}, {1}",
				this.chart.AxisX.GetActiveValueFormat().FormatNumber(this.chart.AxisX.PixelToValue(x)),
				this.chart.AxisY.GetActiveValueFormat().FormatNumber(this.chart.AxisY.PixelToValue(y)));
			// With GetTipDrag the chart's GetTip handler may rewrite the coordinate tip.
			if (this.chart.HasChartStyle(ChartStyles.GetTipDrag))
			{
				GetTipEventArgs getTipEventArgs = new GetTipEventArgs(this, text);
				this.chart.OnGetTip(getTipEventArgs);
				text = getTipEventArgs.Text;
			}
			Rectangle clientRect = ClientRectangle;
			if (clientRect.Contains(x, y))
			{
				this.ShowTip(text);
			}
		}
		void IUIObjectTrack.EndMouseTrack(int x, int y)
		{
			// Scroll erases the crosshair with a final reversible draw; zoom passes the frame's
			// left, top, right and bottom to ApplyUserZoom and Update paints at once.
			switch (this.trackMode)
			{
				case TrackMode.Scroll:
					if (this.chart.ToolTips)
					{
						this.HideTip();
					}
					this.DrawTrackerSafe();
					break;
				case TrackMode.Zoom:
					this.chart.ApplyUserZoom(this.zoomRect.X, this.zoomRect.Y, this.zoomRect.Right, this.zoomRect.Bottom);
					this.Update();
					break;
			}
			this.trackMode = TrackMode.None;
		}
		private void DrawTrackerSafe()
		{
			try
			{
				this.DrawTracker();
			}
			catch (SecurityException)
			{
			}
		}
		/// <summary>
		/// Reversible drawing inverts screen pixels, so drawing the same frame or lines twice
		/// restores them; every change is bracketed by two calls. Each crosshair line is drawn only
		/// where the point falls within the control rectangle's span.
		/// </summary>
		private void DrawTracker()
		{
			if (this.trackMode == TrackMode.Zoom)
			{
				if (this.zoomRect.IsEmpty)
				{
					return;
				}
				Rectangle frameRect = base.RectangleToScreen(this.zoomRect);
				ControlPaint.DrawReversibleFrame(frameRect, Color.Transparent, FrameStyle.Dashed);
				return;
			}
			Rectangle rect = base.RectangleToScreen((Rectangle)this.scaleInfo.m_rcControl);
			if (this.trackLast.IsEmpty)
			{
				return;
			}
			Point point = base.PointToScreen(this.trackLast);
			if (point.Y >= rect.Y && point.Y <= rect.Bottom)
			{
				ControlPaint.DrawReversibleLine(new Point(rect.Left, point.Y), new Point(rect.Right, point.Y), Color.Transparent);
			}
			if (point.X >= rect.X && point.X <= rect.Right)
			{
				ControlPaint.DrawReversibleLine(new Point(point.X, rect.Top), new Point(point.X, rect.Bottom), Color.Transparent);
			}
		}
		internal void PaintScaleMarks(int scrollDelta, bool repaintAxis, bool useMinorStep)
		{
			// A zero delta means nothing scrolled.
			if (scrollDelta == 0)
			{
				return;
			}
			Axis axisX = this.chart.AxisX;
			if (this.chart.ShouldSerializeLegendBox() && ((ILegendItemCollection)axisX).ShowInLegend)
			{
				this.chart.LegendBox.Repaint();
			}
			if (this.chart.ShouldSerializeDataGrid())
			{
				this.chart.DataGrid.Repaint();
			}
			// 3D, uneven spacing or X data aren't scrolled pixel-wise, so a full repaint is
			// requested instead.
			if (this.scaleInfo.IsFlag(AttributesFlags.Show3D) ||
				!this.scaleInfo.EvenSpacing ||
				this.scaleInfo.m_bUseXData)
			{
				this.RequestProcessRepaint();
				return;
			}
			try
			{
				// The tracker is erased before pixels are scrolled and redrawn after, so the
				// inverted lines don't move with the content.
				if (this.trackMode != TrackMode.None)
				{
					this.DrawTrackerSafe();
				}
				Rectangle rcChart = (Rectangle)this.scaleInfo.m_rcChart;
				double step;
				if (useMinorStep)
				{
					step = Math.Abs(axisX.MinorStep);
				}
				else
				{
					step = 1.0;
				}
				bool centered = (this.scaleInfo.m_dwTypeProp & GalleryProp.Centered) != 0;
				int margin;
				if (centered)
				{
					margin = this.scaleInfo.m_xyDist / 2;
				}
				else
				{
					margin = 0;
				}
				// The pixel shift is the scroll delta times step times pixels per unit, negated: a
				// delta of 2, step 1 and 15 pixels per unit give -30.
				int offset = (int)(-(scrollDelta * step * axisX.PixelsPerUnit));
				int length;
				if (centered)
				{
					// A centered gallery spans one interval fewer than the mark count.
					length = this.scaleInfo.m_xyDist * (this.scaleInfo.m_nNumMark - 1);
				}
				else
				{
					length = this.scaleInfo.m_xyDist * this.scaleInfo.m_nNumMark;
				}
				int axisSize;
				if (repaintAxis)
				{
					GraphicsEx graphicsEx = new GraphicsEx(base.CreateGraphics());
					axisSize = axisX.MeasureAxisSize(this.scaleInfo, graphicsEx);
					graphicsEx.Dispose();
				}
				else
				{
					axisSize = 6;
				}
				// Horizontally the strip extends left over the axis and scrolls vertically;
				// vertically it extends down over the axis and scrolls sideways.
				if (this.scaleInfo.m_bHorizontal)
				{
					rcChart.X -= axisSize;
					rcChart.Width += axisSize;
					rcChart.Height -= margin;
					rcChart.Y = rcChart.Bottom - length + 1;
					ChartHelpers.RepaintScrolledArea(this, 0, -offset, rcChart, ScrollRepaintFlags.Immediate | ScrollRepaintFlags.EraseBackground);
				}
				else
				{
					rcChart.Height += axisSize;
					rcChart.X += margin + 1;
					rcChart.Width = length - 1;
					ChartHelpers.RepaintScrolledArea(this, offset, 0, rcChart, ScrollRepaintFlags.Immediate | ScrollRepaintFlags.EraseBackground);
					Rectangle rect = rcChart;
					int markerSize;
					if ((this.scaleInfo.m_dwTypeProp & GalleryProp.Marker) != 0)
					{
						markerSize = this.chart.AllSeries.Attributes.markerSize;
					}
					else
					{
						markerSize = 0;
					}
					// Strips at both ends and along the top, widened by the marker size, are
					// invalidated so markers cut by the scroll are redrawn.
					if (centered)
					{
						rect.X = rcChart.X - markerSize - 1;
						rect.Width = markerSize + 2;
						Invalidate(rect);
						rect.X = rcChart.Right - 1;
						rect.Width = markerSize + 2;
						Invalidate(rect);
						rect = new Rectangle(rcChart.X - markerSize - 1, rcChart.Y - markerSize - 1, rcChart.Width + (markerSize + 1) * 2, (markerSize + 1) * 2);
						Invalidate(rect);
						if (!repaintAxis)
						{
							rect.Y = rcChart.Bottom;
							Invalidate(rect);
						}
					}
					// Invalidates the axis label area below the plot at both ends, one step beyond
					// the plot edge, where labels enter or leave.
					if (repaintAxis)
					{
						rect.Y = this.scaleInfo.m_rcChart.bottom + 1;
						rect.Height = this.scaleInfo.m_rcControl.bottom - rect.Y;
						int stepSize = (int)Math.Abs(axisX.CurrentStep * axisX.PixelsPerUnit);
						rect.X = this.scaleInfo.m_rcControl.left;
						rect.Width = this.scaleInfo.m_rcChart.left + stepSize - rect.X;
						Invalidate(rect);
						rect.X = this.scaleInfo.m_rcChart.right - stepSize;
						rect.Width = this.scaleInfo.m_rcControl.right - rect.X;
						Invalidate(rect);
					}
				}
				if (this.trackMode != TrackMode.None)
				{
					this.DrawTrackerSafe();
				}
			}
			catch (SecurityException)
			{
				this.RequestProcessRepaint();
			}
		}
		public override Rectangle DisplayRectangle
		{
			get
			{
				return this.displayRect;
			}
		}
		internal void SetControlStyle(ControlStyles style, bool value)
		{
			base.SetStyle(style, value);
		}
		/// <summary>
		/// Undefined and any other unlisted direction leave the cursor unchanged.
		/// </summary>
		private void SetTrackCursor(UITrackDirection direction)
		{
			switch (direction)
			{
				case UITrackDirection.HorizontalMove:
					base.Cursor = Cursors.SizeWE;
					break;
				case UITrackDirection.VerticalMove:
					base.Cursor = Cursors.SizeNS;
					break;
				case UITrackDirection.Move:
					base.Cursor = Cursors.SizeAll;
					break;
				case UITrackDirection.Split:
					this.SetSplitCursor();
					break;
			}
		}
		private void ResetTrackCursor()
		{
			base.ResetCursor();
		}
		private void SetHandCursor()
		{
			base.Cursor = Cursors.Hand;
		}
		private void SetSplitCursor()
		{
			// A horizontal layout uses the vertical split cursor and the other layout the
			// horizontal one.
			base.Cursor = ((this.scaleInfo.m_bHorizontal) ? Cursors.VSplit : Cursors.HSplit);
		}
		private void SetZoomCursor()
		{
			base.Cursor = this.zoomCursor;
		}
		protected override void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter(e);
			// The tooltip is rebound to this control each time the mouse enters.
			this.toolTip.Rebind(this, this);
			if (this.highlightManager != null)
			{
				this.highlightManager.OnMouseEnter(this);
			}
			this.chart.OnMouseEnter(e);
		}
		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			// During a drag the tooltip timer and highlight are left alone, so leaving the control
			// mid-drag doesn't reset them.
			if (this.trackObject == null)
			{
				this.toolTip.RestartTimer();
				if (this.highlightManager != null)
				{
					this.highlightManager.OnMouseLeave(this);
				}
			}
			this.chart.OnMouseLeave(e);
		}
		protected override void OnMouseHover(EventArgs e)
		{
			base.OnMouseHover(e);
			// Hover highlighting runs only with no drag in progress and tips not suppressed.
			if (this.trackObject != null)
			{
				return;
			}
			if (this.trackMode != TrackMode.None)
			{
				return;
			}
			if (this.tipSuppressed)
			{
				return;
			}
			if (this.highlightManager != null)
			{
				this.highlightManager.OnMouseHover(this, this);
			}
		}
		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			if (this.chart.IsDesignMode)
			{
				// In design mode the surface is disabled once its handle exists.
				base.Enabled = false;
			}
		}
		protected override void OnHandleDestroyed(EventArgs e)
		{
			base.OnHandleDestroyed(e);
			this.toolTip.StopTimer();
			// The banner is disposed with the handle so it doesn't outlive the window.
			if (this.creditBanner != null)
			{
				this.creditBanner.Dispose();
				this.creditBanner = null;
			}
		}
		internal void RedrawChart()
		{
			this.chart.SetHighlightLock(true);
		}

		/// <summary>
		/// A screen point is converted to client coordinates first; nothing happens unless the
		/// chart allows context menus and the object has a menu.
		/// </summary>
		internal void ShowContextMenu(Point point, IUIObject uiObject, bool screenPoint)
		{
			if (uiObject == null)
			{
				uiObject = this;
			}
			if (screenPoint)
			{
				point = base.PointToClient(point);
			}
			if (!this.chart.ContextMenus)
			{
				return;
			}
			int num = uiObject.GetCommandMenu();
			if (num == -1)
			{
				return;
			}
			// The menu host is created on first use; when unmanaged code can't be enabled the
			// surface hosts the menu itself and the pressed object isn't highlighted.
			if (this.commandMenu == null)
			{
				if (this.chart.TryEnableUnmanagedCode())
				{
					this.CreateCommandMenu();
				}
				else
				{
					this.commandMenu = this;
				}
			}
			if (this.commandMenu != this)
			{
				this.chart.HighlightObject(this.pressedObject);
			}
			((ICommandCollection)this.chart.Commands).ShowCommandMenu(null, num, this.commandMenu, point, null, CommandMenuFlags.ExternalHandler, uiObject);
			// Command states are refreshed after the menu call returns.
			this.chart.UpdateCommandStates(RepaintFlags.NeedPaintCommands | RepaintFlags.NeedPaintData);
		}
		private void CreateCommandMenu()
		{
			// A zero-size visible child hosts the menu.
			this.commandMenu = new MenuExitWatcher(this);
			this.commandMenu.Size = new Size(0, 0);
			base.Controls.Add(this.commandMenu);
			this.commandMenu.Visible = true;
		}
		EditorPageBase[] SettingsSource.CreatePages(PropertiesDialog dialog)
		{
			// Builds three editor pages, each from its own resource set, after EnsureStrings.
			EditorPageBase[] result = new EditorPageBase[3];
			this.chart.EnsureStrings();
			result[0] = new ChartOptionsPanel(this.chart.LoadResourceSet("UI.GeneralPage", typeof(ResourceSetOptimized)));
			result[1] = new SeriesEditorPage(this.chart.LoadResourceSet("UI.SeriesPage", typeof(ResourceSetOptimized)));
			result[2] = new AxisEditorPage(this.chart.LoadResourceSet("UI.AxisPage", typeof(ResourceSetOptimized)));
			return result;
		}
		/// <summary>
		/// Hit tests the given point index to get its marker rectangle, then invalidates it and
		/// sets NeedProcessRepaint so a cached bitmap is rebuilt.
		/// </summary>
		internal void InvalidateMarkers(int pointIndex, GalleryProp galleryProp, bool adjacent, bool exact, int inflate)
		{
			GalleryPaintMark hitTester = new GalleryPaintMark(this.chart, false, false);
			hitTester.m_currentPoint = pointIndex;
			hitTester.m_dwTypeProp = galleryProp;
			Rectangle rect;
			hitTester.HitTest(0, 0, true, out rect, exact);
			// Marks whether the point is the first visible one, at the scroll position.
			bool flag = pointIndex == this.scaleInfo.m_nScrollPos;
			// For any other point, adjacent widens the rectangle by one mark spacing toward the
			// previous point: leftward in a vertical layout, taller in a horizontal one.
			if (!flag && adjacent)
			{
				if (this.scaleInfo.m_bHorizontal)
				{
					rect.Height += this.scaleInfo.m_xyDist;
				}
				else
				{
					rect.X -= this.scaleInfo.m_xyDist;
					rect.Width += this.scaleInfo.m_xyDist;
				}
			}
			if (inflate != 0)
			{
				rect.Inflate(inflate, inflate);
			}
			this.scaleInfo.m_pendingUpdates |= RepaintFlags.NeedProcessRepaint;
			this.Invalidate(rect);
			// For the first visible point, adjacent also invalidates the last visible point, index
			// m_nNumMark + m_nScrollPos - 1: with 10 marks and scroll position 5 that is point 14.
			if (flag && adjacent)
			{
				hitTester.m_currentPoint = this.scaleInfo.m_nNumMark + this.scaleInfo.m_nScrollPos - 1;
				hitTester.HitTest(0, 0, true, out rect, exact);
				if (inflate != 0)
				{
					rect.Inflate(inflate, inflate);
				}
				this.Invalidate(rect);
			}
		}
	}
}
