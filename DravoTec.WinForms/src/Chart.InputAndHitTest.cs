/*
 * Handles the chart control's keyboard, wheel, focus, paint and parent events, and implements the
 * host interfaces that the canvas, frame, adornments and data layer call back into. Wheel and
 * navigation keys become ScrollPosition changes on AxisX or AxisY, each followed by OnUserScroll.
 * Keyboard extensions get the first chance at key and focus events, and an active highlight takes
 * keys before navigation does. HighlightObject and SetHighlightLock share the highlightShown flag
 * and a Lock(1)/Lock(-1) pair. Resize, layout and adornment notices become RepaintFlags, and
 * OnPaint reads them back. Export writes to a stream or the clipboard, and HitTest maps a point to
 * the dock bar or the canvas.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Imaging;
using System.Data;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using DravoTec.WinForms.Internal;
using DravoTec.WinForms.Internal.Highlight;

namespace DravoTec.WinForms
{
	/// <summary>
	/// Class representing the main chart control. Responsible for drawing and interacting with the user.
	/// </summary>
    public partial class Chart : Control, IDeserializationCallback, IFrameClient, IAdornmentHost, IContainerX, IDualData, IDataAmbient, IPaintDCHost, IPersistable, ISerializable, ISupportInitialize, IChartConfig
    {
		/// <summary>
		/// Returns one lazily created PointAttributes per gallery, cached in static fields, so
		/// every caller gets the same instance and any change to it is seen by all charts. Scatter,
		/// Area and any gallery not listed get null.
		/// </summary>
		internal static PointAttributes GetPointAttributes(Gallery gallery, object highlight)
		{
			switch (gallery)
			{
				case Gallery.Bar:
					if (barPointAttributes == null)
						barPointAttributes = new PointAttributes();
					return barPointAttributes;

                case Gallery.Lines:
					if (linePointAttributes == null)
					{
						linePointAttributes = new PointAttributes();
						linePointAttributes.Line.Width = 2;
						linePointAttributes.MarkerSize = 4;
					}
					return linePointAttributes;

                case Gallery.Pie:
                    // The highlight argument is read only for Pie. A null value, or an object that
                    // is not an IHighlightManager, leaves bHighlight false and selects the pie
                    // attributes with borders between segments.
                    bool bHighlight = false;
                    IHighlightManager manager = highlight as IHighlightManager;
                    if (manager != null)
                    {
                        bHighlight = manager.CanHighlight(HighlightType.Series, new SeriesPointInfo()) != Highlightable.No;
                    }
                    if (!bHighlight)
                    {
                        if (piePointAttributes == null)
                        {
                            piePointAttributes = new PointAttributes();
                            piePointAttributes.Border.BetweenSegments = true;
                            piePointAttributes.Border.Width = 2;
                        }
                        return piePointAttributes;
                    }
					// When series highlighting is possible, Pie gets the areaPointAttributes cache
					// instead, which has a width-2 border but no BetweenSegments border.
					if (areaPointAttributes == null)
					{
						areaPointAttributes = new PointAttributes();
						areaPointAttributes.Border.Width = 2;
					}
					return areaPointAttributes;

                case Gallery.Scatter:
                case Gallery.Area:
					return null;
			}
			return null;

		}

		///<summary>
		/// Forces the highlight information to be erased.
		///</summary>
		internal void SetHighlightLock(bool clear)
		{
			// Does nothing unless HighlightObject has set highlightShown. Clearing the flag first
			// makes repeated calls no-ops, so Lock(-1) runs once for each Lock(1). With clear
			// true, the shown highlight is also removed.
			if (!highlightShown)
				return;

			highlightShown = false;
			IHighlightManager manager = highlightAttributes;
			manager.Lock(-1);
			if (clear)
			{
				manager.ClearHighlight(null);
			}
		}

		/// <summary>
		/// Returns early when highlighting is disabled, so highlightShown stays false and a later
		/// SetHighlightLock skips its unlock. Otherwise it shows obj as if right-clicked, locks the
		/// manager and marks the command handler pending.
		/// </summary>
		internal void HighlightObject(IUIObject obj)
		{
			IHighlightManager bhm = this.highlightAttributes;
			if (!highlightAttributes.Enabled)
				return;

			bhm.ShowHighlightedObject(obj, MouseButtons.Right);
			highlightShown = true;
			bhm.Lock(1);
			commandHandler.isPending = true;
		}

		private IGraphicsEx CreateGraphicsEx()
		{
			// The Graphics comes from the chart control itself, not from the canvas that
			// IContainerX.CreateGraphics uses.
			return new GraphicsEx(CreateGraphics());
		}

		#region implementation

		#region Non-intrusive interface

		#region Back Color

		/// <summary>
		/// Gives the parent's background color, or white when there is no parent or reading it
		/// throws a SecurityException.
		/// </summary>
		private Color DefaultPageColor
		{
			get
			{
				Color c = Color.White;
				try
				{
					if (Parent != null)
						c = Parent.BackColor;
				}
				catch (System.Security.SecurityException)
				{
				}
				return c;
			}
		}

		#endregion

		#region Ambient display

		void IAmbient.SetFocus()
		{
			Focus();
		}

		#endregion

		#region Changes

		/// <summary>
		/// Marker invalidation goes to the canvas. The data grid is repainted only while it is
		/// visible, so that it shows the changed points.
		/// </summary>
		void IDataAmbient.InvalidatePoint(int index, GalleryProp prop, bool invalidateLayout, bool resizeAxes, int lastPoint)
		{
			canvas.InvalidateMarkers(index, prop, invalidateLayout, resizeAxes, lastPoint);
			if (CommandBinder.IsVisible(dataGrid))
			{
				dataGrid.Repaint();
			}
		}

		void IDataAmbient.ScrollPlotArea(int index, bool scrollToIndex, bool tryMove)
		{
			canvas.PaintScaleMarks(index, scrollToIndex, tryMove);
		}

		#endregion

		#region IAmbientDisplay Members

		void IAmbientDisplay.ShowContextMenu(System.Drawing.Point location, IUIObject hitTest, bool flex)
		{
			canvas.ShowContextMenu(location, hitTest, flex);
		}

		#endregion

		/// <summary>
		/// Not dirty repaints only the background. Dirty with recalcLayout uses the same combined
		/// flag value as RecalcLayout(true). Dirty without it asks only for a layout repaint.
		/// </summary>
		void IAdornmentHost.OnAdornmentDirty(bool dirty, bool recalcLayout)
		{
			if (!dirty)
			{
				this.RepaintFor(BackgroundRepaintFlags);
			}
			else if (recalcLayout)
			{
				this.RepaintFor((RepaintFlags)(67112960));
			}
			else
			{
				this.RepaintFor(RepaintFlags.Layout);
			}
		}
		
		void IAdornmentHost.RecalcLayout(bool recalc)
		{
			// The two raw values are cast straight to RepaintFlags. The true value matches the one
			// OnAdornmentDirty uses when it must recalculate layout.
			this.RepaintFor((RepaintFlags)(recalc ? 67112960 : 4096));
		}
		
		/// <summary>
		/// Called by the frame at each layout stage. At Layout the canvas is moved into
		/// args.m_rect. At PreLayoutPaint the chart bounds are computed into args.m_rect by ref,
		/// passing whether the Print layout flag is set, so the frame works with the adjusted
		/// rectangle.
		/// </summary>
		void IFrameClient.LayoutClient(BarLayoutEventArgs args, LayoutClientState state)
		{
			switch (state)
			{
				case LayoutClientState.PreLayout:
					this.RepaintFor(RepaintFlags.Size | RepaintFlags.UpdateMargin);
					break;
				case LayoutClientState.Layout:
					canvas.SetBounds(args.m_rect.X, args.m_rect.Y, args.m_rect.Width, args.m_rect.Height);
					this.RepaintFor(RepaintFlags.Control | RepaintFlags.Size);
					break;
				case LayoutClientState.PreLayoutPaint:
					this.RepaintFor(RepaintFlags.Size);
					this.ComputeChartBounds(args.graphics, 0 != (args.m_flags & Internal.LayoutFlag.Print), ref args.m_rect);
					break;
				case LayoutClientState.LayoutPaint:
					this.RepaintFor(RepaintFlags.Size);
					break;
			}
		}

		void IContainerX.Invalidate(Rectangle rect)
		{
			// While the chart is locked, invalidation requests are dropped and no pending
			// Invalidate flag is recorded. An empty rectangle invalidates the whole canvas.
			if ((stateFlags & ChartState.ChartStateLocked) != 0)
				return;

			if (rect.IsEmpty)
				canvas.Invalidate();
			else
				canvas.Invalidate(rect);

			scaleInfo.m_pendingUpdates |= RepaintFlags.Invalidate;
		}

		System.Drawing.Graphics IContainerX.CreateGraphics()
		{
			// Returns null before the canvas exists, so callers must handle a missing Graphics.
			return canvas != null ? canvas.CreateGraphics() : null;
		}

		object IContainerX.Window
		{
			get
			{
				return canvas;
			}
		}

		#region Data source ambiant

		System.ComponentModel.PropertyDescriptorCollection IDataAmbient.CurrentDataSourceColumns
		{
			get
			{
				// With no data source the result is null. With a source but no provider it is an
				// empty collection, so callers can tell "no source" from "no columns".
				if (DataSource == null)
					return null;
				IDataProvider provider = DataSourceSettings.GetDataProvider();
				if (provider == null)
					return new PropertyDescriptorCollection(new PropertyDescriptor[0]);
				return provider.GetItemProperties();
			}
		}

		System.ComponentModel.PropertyDescriptorCollection IDataAmbient.GetDataSourceColumns(object dataSource)
		{
			// Unlike CurrentDataSourceColumns, this returns null when no provider can be detected
			// for the given object.
			IDataProvider provider = DataSourceSettings.DetectDataProvider(dataSource, this);
			if (provider == null)
				return null;
			return provider.GetItemProperties();
		}

		#endregion

		#region Mouse forwarding

		/// <summary>
		/// These forwarders let IChartConfig callers raise the chart's mouse events through the
		/// normal On* methods, so subscribers receive the hit-test arguments.
		/// </summary>
		void IChartConfig.RaiseMouseDown(HitTestEventArgs e)
		{
			OnMouseDown(e);
		}

		void IChartConfig.RaiseMouseUp(HitTestEventArgs e)
		{
			OnMouseUp(e);
		}

		void IChartConfig.RaiseMouseMove(HitTestEventArgs e)
		{
			OnMouseMove(e);
		}

		void IChartConfig.RaiseMouseClick(HitTestEventArgs e)
		{
			OnMouseClick(e);
		}

		void IChartConfig.RaiseMouseDoubleClick(HitTestEventArgs e)
		{
			OnMouseDoubleClick(e);
		}

		#endregion

		#endregion

		/// <summary>
		/// Makes the base Control enter and leave handling callable from inside the assembly, so
		/// internal parts can raise MouseEnter and MouseLeave on the chart.
		/// </summary>
		protected internal void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter(e);
		}

		protected internal void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
		}

		protected override void OnGotFocus(EventArgs e)
		{
			// A keyboard extension may claim the focus change, receiving true here and false on
			// loss. When it returns true, the base handler and the GotFocus or LostFocus event are
			// skipped.
			if (extensions != null && extensions.InvokeExtensionMethod(ExtensionKind.Keyboard, DravoTec.WinForms.Internal.IKeyboardXMethod.SetFocus,
				new object[] { true })) return;
			base.OnGotFocus(e);
		}

		protected override void OnLostFocus(EventArgs e)
		{
			if (extensions != null && extensions.InvokeExtensionMethod(ExtensionKind.Keyboard, DravoTec.WinForms.Internal.IKeyboardXMethod.SetFocus,
				new object[] { false })) return;
			base.OnLostFocus(e);
		}

		#region Wheel

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			// A vertical chart scrolls back on a forward wheel turn, and a horizontal one scrolls
			// forward. Delta 240 moves 2 steps. Delta 60 divides to 0 in integer math, which
			// leaves the position unchanged, but OnUserScroll is still raised.
			if (!scaleInfo.m_bHorizontal)
			{
				AxisX.ScrollPosition -=
					e.Delta / 120; // 120 per wheel increment
			}
			else
			{
				AxisX.ScrollPosition +=
					e.Delta / 120; // 120 per wheel increment
			}
			OnUserScroll(new AxisEventArgs(AxisX)); // broadcast the scroll event
		}

		#endregion

		#region OnKeyDown/OnKeyUp

        /// <summary>
        /// Order matters: the extension first, then base (where KeyDown handlers may set Handled),
        /// then an active highlight, which consumes the key, and finally navigation. Only the keys
        /// listed in the switch change x or y.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
			ExtensionCollection pc = extensions;
			if (pc != null && pc.InvokeExtensionMethod(ExtensionKind.Keyboard, DravoTec.WinForms.Internal.IKeyboardXMethod.KeyDown, new object[] { e }))
				return;

            base.OnKeyDown(e);

			int x = 0, y = 0;

			if (e.Handled)
				return;

			if (highlightAttributes.IsHighlighting)
			{
				highlightAttributes.HandleKey(true, e, canvas);
				return;
			}

			Keys code = e.KeyCode;

            switch (code)
			{
				case Keys.Left:
					x = -1;
					break;
				case Keys.Up:
					y = 1;
					break;
				case Keys.Right:
					x = 1;
					break;
				case Keys.Down:
					y = -1;
					break;
				// Home moves the position to 0. End moves it to ScrollSize; with ScrollPosition 5
				// and ScrollSize 20, x is 15 and the new position is 20.
				case Keys.Home:
					x = -AxisX.ScrollPosition;
					break;
				case Keys.End:
					x = AxisX.ScrollSize - AxisX.ScrollPosition;
					break;
				// A page is m_nNumMark divided by CurrentStep, truncated toward zero; for example,
				// 10 marks at step 2 give 5.
				case Keys.PageUp:
					x = -(int)(scaleInfo.m_nNumMark / AxisX.CurrentStep);
					break;
				case Keys.PageDown:
					x = (int)(scaleInfo.m_nNumMark / AxisX.CurrentStep);
					break;
			}

			// On a horizontal chart the computed steps change axes, so deltas built from AxisX
			// values are applied to AxisY and the reverse.
			if (scaleInfo.m_bHorizontal)
				ChartHelpers.SwapValues(ref x, ref y);

            // Each axis scrolls and raises its own OnUserScroll. A zero delta, as from any key not
            // listed, raises no event.
            if (x != 0)
            {
				AxisX.ScrollPosition += x;
				OnUserScroll(new AxisEventArgs(AxisX));
            }
            if (y != 0)
            {
				AxisY.ScrollPosition += y;
				OnUserScroll(new AxisEventArgs(AxisY));
            }
        }

		protected override void OnKeyUp(KeyEventArgs e)
		{
            
			// Unlike OnKeyDown, key-up does not check Handled; the key still reaches the highlight
			// manager while a highlight is active.
			ExtensionCollection pc = extensions;
			if (pc != null && pc.InvokeExtensionMethod(ExtensionKind.Keyboard, DravoTec.WinForms.Internal.IKeyboardXMethod.KeyUp, new object[] { e }))
				return;
			base.OnKeyUp(e);
			if (highlightAttributes.IsHighlighting)
			{
				highlightAttributes.HandleKey(false, e, canvas);
			}
		}

		#endregion

		#region Miscellaneous

		public override string ToString()
		{
			return Name;
		}

		protected override void OnHandleDestroyed(EventArgs e)
		{
			// Personalization is saved automatically before the base handler runs, but only when
			// AutoSave is on, the control is not disposing and there are unsaved changes.
			if (personalizeAttributes.AutoSave)
			{
				if (!Disposing && Dirty)
				{
					personalizeAttributes.Save();
				}
			}
			base.OnHandleDestroyed(e);
		}

		#endregion

		#region Paint & Resize

		protected override void OnResize(EventArgs e)
		{
			// The PendingUpdateResize flag set below is what makes the next OnPaint recalculate
			// layout.
			frame.HasSize = true;
			base.OnResize(e);
			this.RepaintFor((RepaintFlags)(RepaintFlags.PendingUpdateResize));
		}


		protected override void OnPaint(PaintEventArgs e)
		{
			// base.OnPaint is not called, so handlers attached to the Paint event are not invoked
			// from this path. Painting is skipped entirely while serializing.
			if (IsSerializing)
				return;

			IGraphicsEx gx = new GraphicsEx(e.Graphics);
			Rectangle rc = ClientRectangle;
			if ((scaleInfo.m_pendingUpdates & RepaintFlags.PendingUpdateResize) != 0)
			{
				// The second argument is true only when both PendingUpdatePaint and
				// PendingUpdateResize are set.
				this.RecalculateLayout(gx, (scaleInfo.m_pendingUpdates & (RepaintFlags.PendingUpdatePaint | RepaintFlags.PendingUpdateResize)) == (RepaintFlags.PendingUpdatePaint | RepaintFlags.PendingUpdateResize));
			}
			frame.Paint(gx, ref rc, Internal.PaintBar.InsideBar);
		}


		#endregion

		#region Events

		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged(e);
			try
			{
				// The handler is unhooked from the previous parent and hooked to the new one, so a
				// change of the parent's background color repaints the chart. The delegate is
				// created once and reused, so the -= removes exactly the one that was added.
				if (parentControl != null)
				{
					parentControl.BackColorChanged -= backColorChangedHandler;
					parentControl = null;
				}
				if (Parent != null)
				{
					if (backColorChangedHandler == null)
						backColorChangedHandler = new EventHandler(InvalidateOnBackColorChanged);
					this.Parent.BackColorChanged += backColorChangedHandler;
					parentControl = this.Parent;
				}
				Invalidate();
			}
			catch (System.Security.SecurityException)
			{
			}
		}

		private void InvalidateOnBackColorChanged(object sender, EventArgs e)
		{
			Invalidate();
		}

		#endregion

		#region Data

		internal void ApplyRestore()
		{
			// Runs once per pending cycle: after the flag is set, later calls return until
			// ClearRestoreFlag. When restoring is enabled but not yet possible, the current
			// settings are first stored as the default.
			if (DesignMode)
				return;
			if ((stateFlags & ChartState.ChartStateRestorePending) != 0)
				return;
			if (!personalizeAttributes.CanRestore && personalizeAttributes.EnableRestore)
			{
				personalizeAttributes.SetAsDefault();
			}
			stateFlags |= ChartState.ChartStateRestorePending;
		}

		#endregion

		internal void ClearRestoreFlag()
		{
			stateFlags &= ~ChartState.ChartStateRestorePending;
		}

		#endregion

		#region Exporting/Clipboard

		/// <summary>
		/// Reads and writes the clientSize field and is hidden from the designer.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public System.Drawing.Size ExportImageSize
		{
			get
			{
				return clientSize;
			}
			set
			{
				clientSize = value;
			}
		}
		/// <summary>
		/// To save to files
		/// </summary>
		public void Export(FileFormat format, System.IO.Stream stream)
		{
			WriteToFormat(format, stream);
		}

		/// <summary>
		/// Clipboard export. Metafile goes in through its handle, Bitmap through a DataObject that
		/// is then disposed, and Text as Unicode text. Any other format throws
		/// InvalidEnumArgumentException.
		/// </summary>
		public void Export(FileFormat format)
		{
			switch (format)
			{
				case FileFormat.Metafile:
					{
						Metafile mf = ExportMetafile(null);
						ChartHelpers.SetClipboardData(this, 14, mf.GetHenhmetafile());
						break;
					}
				case FileFormat.Bitmap:
					{
						Bitmap bmp = ExportBitmap(null);
						Clipboard.SetDataObject(new DataObject(DataFormats.Bitmap, bmp), true);
						bmp.Dispose();
						break;
					}
				case FileFormat.Text:
					{
						MemoryStream ms = new MemoryStream();
						// UTF-16 little-endian without a byte-order mark, matching
						// Encoding.Unicode for decoding, so no BOM character leads the text.
						WriteExportData(ms, new UnicodeEncoding(false, false));
						char[] cars =Encoding.Unicode.GetChars(ms.GetBuffer());
						StringBuilder txt = new StringBuilder(cars.Length);
						txt.Append(cars);
						Clipboard.SetDataObject(new DataObject(DataFormats.UnicodeText, txt), true);
						ms.Close();
						break;
					}
				default:
                    throw new InvalidEnumArgumentException(string.Format(Culture, "Format not supported for the Clipboard ({0})", format.ToString()));
			}
		}

		/// <summary>
		/// With absoluteLocation the point is in chart client coordinates and becomes relative to
		/// the child under it: a child at Left 10, Top 20 turns (50,70) into (40,50). Otherwise the
		/// point is taken as canvas-relative. A DockableBarHost uses its dock bar for the test, and
		/// anything else, including null, uses the canvas. The result wraps a synthetic single left
		/// click.
		/// </summary>
		public HitTestEventArgs HitTest(int x, int y, bool absoluteLocation)
		{
			System.Windows.Forms.Control c = null;
			if (absoluteLocation)
			{
				System.Drawing.Point p = new System.Drawing.Point(x, y);
				try
				{
					c = this.GetChildAtPoint(p);
				}
				catch (System.Security.SecurityException)
				{
				}
				if (c != null)
				{
					x -= c.Left;
					y -= c.Top;
				}
			}
			else
				c = canvas;

			System.Windows.Forms.MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, x, y, 0);

			DravoTec.WinForms.Internal.IHitTest hitTest;
			DockableBarHost host = c as DockableBarHost;
			if (host != null)
			{
				hitTest = host.GetDockBar();
			}
			else
			{
				hitTest = canvas;
			}

			IHitTestElement hitElement = hitTest.HitTest(x, y);
			return new HitTestEventArgs(e, c, hitElement);
		}

		/// <summary>
		/// Treats the coordinates as relative to the canvas.
		/// </summary>
		public HitTestEventArgs HitTest(int x, int y)
		{
			return HitTest(x, y, false);
		}

		#endregion

		#region Resizing

		public void UpdateSizeNow()
		{
			// Recomputes the default bounds at once instead of waiting for a later paint.
			ComputeDefaultBounds();
		}

		#endregion

	}
}
