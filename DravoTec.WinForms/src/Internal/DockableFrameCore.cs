/*
 * Keeps a list of dockable bars for a frame client, sorted by ZOrder, and lays them out inside an
 * outside rectangle with an optional border and background adornment. It also paints them.
 * LayoutBars does the main work. It returns early while IgnoreLayout is non-zero or before HasSize
 * is set, then recomputes gaps and lets the border adornment shrink the rectangle. Each visible
 * bar then lays itself out through one shared BarLayoutEventArgs, and the results go to the frame
 * client. Painting runs BeginPaint, DoPaint and EndPaint in that order: a layout with paint flags,
 * the paint itself, and a relayout with reset flags.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;

using DravoTec.WinForms.Adornments;

namespace DravoTec.WinForms.Internal
{
	#region DockableFrameCore

	/// <summary>
	/// <para>A class representing a dockable frame.</para>
	/// </summary>
	public abstract class DockableFrameCore : IPersistable, IFrame
	{
		private IFrameClient m_frameClient;
		private RECT m_rectGaps;
		/// <summary>
		/// Null when the frame client does not implement IAdornmentHost.
		/// </summary>
		private IAdornmentHost m_adornmentHost;
		private IAdornment m_objBorder;
		private IAdornment m_objBack;
		/// <summary>
		/// Drawing rectangle chosen by the last layout; Paint draws the border into it.
		/// </summary>
		private Rectangle m_rectDraw;
		private Rectangle m_rectBack;
		private Point m_ptOrigin;
		/// <summary>
		/// Holds HasSize, LayoutPending, FullBorder and FullBorderAdornment bits, read and written
		/// by layout and paint.
		/// </summary>
		private FrameState m_flags;
		private Rectangle m_rectInside;
		/// <summary>
		/// While non-zero, LayoutBars returns at once.
		/// </summary>
		private int m_cIgnoreLayout;
		private Title m_objTitle;
		/// <summary>
		/// Bars in ZOrder order; null entries are skipped wherever the list is walked.
		/// </summary>
		private ArrayList m_arBars;

		public abstract Rectangle OutsideRectangle { get; set; }

		public abstract void PostAdd(IDockableBar bar);

		protected DockableFrameCore(IFrameClient frameClient)
		{
			this.m_frameClient = frameClient;
			this.m_adornmentHost = frameClient as IAdornmentHost;
			m_ptOrigin = new Point(0, 0);
			m_arBars = new ArrayList();
		}
		public void Dispose()
		{
			// Raising the counter makes any later LayoutBars call return at once, so no layout
			// runs against the disposed adornments.
			++IgnoreLayout;
			if (m_objBorder != null)
			{
				m_objBorder.Dispose();
				m_objBorder = null;
			}
			if (m_objBack != null)
			{
				m_objBack.Dispose();
				m_objBack = null;
			}
		}

		/// <summary>
		/// <para>Alows access to the internal frame border adornments. Can be null.</para>
		/// </summary>
		public IAdornment Border
		{
			get
			{
				return m_objBorder;
			}
			set
			{
				// Attaches the host, refreshes the FullBorderAdornment bit and asks the host for a
				// new layout.
				m_objBorder = value;
				if (m_objBorder != null)
				{
					m_objBorder.Host = m_adornmentHost;
				}
				GetAdornmentInfo(m_objBorder);
				m_adornmentHost.RecalcLayout(true);
			}
		}

		/// <summary>
		/// <para>Alows access to the internal frame background adornments. Can be null.</para>
		/// </summary>
		public IAdornment Background
		{
			get
			{
				return m_objBack;
			}
			set
			{
				// Refits only the background to the current draw and back rectangles; no bar
				// layout runs.
				m_objBack = value;
				if (m_objBack != null)
				{
					m_objBack.RecalcLayout(AdornmentItem.BackgroudImage, ref m_rectDraw, ref m_rectBack, 0);
				}
			}
		}
		public IFrameAmbient Ambient
		{
			get
			{
				return m_frameClient;
			}
		}
		public bool FullBorder
		{
			get
			{
				return (m_flags & FrameState.FullBorder) != 0;
			}
		}
		public bool HasSize
		{
			get
			{
				return (m_flags & FrameState.HasSize) != 0;
			}
			set
			{
				// Until this is true, LayoutBars only records a pending full layout and returns.
				if (value)
				{
					m_flags |= FrameState.HasSize;
				}
				else
				{
					m_flags &= unchecked(~FrameState.HasSize);
				}
			}
		}
		public int IgnoreLayout
		{
			get
			{
				return m_cIgnoreLayout;
			}
			set
			{
				m_cIgnoreLayout = value;
			}
		}
		public Point Origin
		{
			get
			{
				return m_ptOrigin;
			}
		}
		public Rectangle InsideRectangle
		{
			get
			{
				return m_rectInside;
			}
		}
		public RECT Gaps
		{
			get
			{
				return m_rectGaps;
			}
		}

		public IAdornment GetAdornmentInfo(ref AdornmentInfo info)
		{
			// Fills the info from the frame client and returns the current border, which may be
			// null.
			m_frameClient.GetAdornmentInfo(ref info);
			return m_objBorder;
		}
		public void RecalcLayout(IGraphicsEx gx, LayoutFlag flags)
		{
			// Lays out a copy, so OutsideRectangle itself is not changed by the bars.
			Rectangle rectOut = OutsideRectangle;
			LayoutBars(gx, flags, ref rectOut);
		}
		internal void LayoutBars(IGraphicsEx gxBar, LayoutFlag flags, ref Rectangle outsize)
		{
			if (m_cIgnoreLayout != 0)
			{
				return;
			}
			IAdornment adorn = m_objBorder;
			// Without a size nothing is measured, but a requested full layout is remembered in
			// LayoutPending and done on the next call that has a size.
			if ((m_flags & FrameState.HasSize) == 0)
			{
				if ((flags & LayoutFlag.FullLayout) != 0)
				{
					m_flags |= FrameState.LayoutPending;
				}
				return;
			}
			// A rectangle such as 0 by 100 has no area; nothing is recomputed and the previous
			// results stay.
			if (outsize.Width == 0 || outsize.Height == 0)
			{
				return;
			}
			if ((flags & LayoutFlag.BuiltinBorder) != 0)
			{
				// A temporary SimpleBorder replaces the stored border for this pass only; forcing
				// a full layout makes the flag bits follow it.
				adorn = CreateBorderAdornment();
				flags |= LayoutFlag.FullLayout;
			}
			if ((flags & LayoutFlag.FullLayout) != 0 || (m_flags & FrameState.LayoutPending) != 0)
			{
				m_flags &= ~FrameState.LayoutPending;
				GetAdornmentInfo(adorn);
			}
			// The old gaps are kept so the client gets a PreLayout call only when some bar's
			// external gap has changed.
			RECT oldGaps = m_rectGaps;
			RecalcGaps();
			bool bAdornmentFull = (m_flags & FrameState.FullBorderAdornment) != 0;
			// A full-border adornment counts as having its draw rectangle already, so no bar may
			// override m_rectDraw.
			bool bDrawCalculated = bAdornmentFull;
			m_rectDraw = outsize;
			m_rectBack = outsize;
			// The border shrinks outsize and sets the back rectangle before the bars take space
			// from what is left.
			if (adorn != null && (flags & (LayoutFlag.Border | LayoutFlag.Interactive)) != 0)
			{
				adorn.RecalcLayout(AdornmentItem.None, ref outsize, ref m_rectBack, 0);
			}
			BarLayoutEventArgs evArgs = new BarLayoutEventArgs(adorn, m_adornmentHost, ref outsize, gxBar, flags);
			evArgs.m_rectBack = m_rectBack;
			if (bAdornmentFull)
			{
				evArgs.m_bFixDraw = false;
			}
			if (!m_rectGaps.Equals(oldGaps))
			{
				m_frameClient.LayoutClient(evArgs, LayoutClientState.PreLayout);
			}
			if ((flags & LayoutFlag.IgnoreBars) == 0)
			{
				foreach (IDockableBar bar in m_arBars)
				{
					if (bar == null || !bar.Visible)
					{
						continue;
					}
					// Print and print-like layouts leave out the bars that are only interactive.
					if (!bar.PaintTest((flags & (LayoutFlag.Print | LayoutFlag.PrintLike)) != 0 ? PaintBar.PrintOnly : (PaintBar)0))
					{
						continue;
					}
					bar.RecalcLayout(evArgs);
					// The first bar that leaves m_bCalcDraw false sets the draw rectangle; later
					// bars no longer change it.
					if (bDrawCalculated || evArgs.m_bCalcDraw)
					{
						continue;
					}
					bDrawCalculated = true;
					m_rectDraw = evArgs.m_rectDraw;
				}
			}
			// If the args still ask for a draw rectangle after the bars, the args compute it from
			// the adornment.
			if (!bAdornmentFull && evArgs.m_bCalcDraw)
			{
				evArgs.RecalcAdornmentLayout();
				bDrawCalculated = true;
				m_rectDraw = evArgs.m_rectDraw;
			}
			if ((flags & LayoutFlag.PrintLike) != 0 && !bAdornmentFull && !bDrawCalculated)
			{
				// Print-like layouts with no draw rectangle use the rectangle left after the bars
				// and let the border refit it with mode 1.
				Rectangle rectAdorn = evArgs.m_rect;
				m_rectDraw = evArgs.m_rect;
				if (adorn != null)
				{
					adorn.RecalcLayout(AdornmentItem.None, ref evArgs.m_rect, ref rectAdorn, 1);
				}
			}
			// FullBorder records whether a draw rectangle was found; Paint and PaintInClient use
			// it to decide who draws the border.
			if (bDrawCalculated)
			{
				m_flags |= FrameState.FullBorder;
			}
			else
			{
				m_flags &= ~FrameState.FullBorder;
			}
			if (m_objBack != null)
			{
				m_objBack.RecalcLayout(AdornmentItem.BackgroudImage, ref m_rectDraw, ref m_rectBack, 0);
			}
			m_ptOrigin = evArgs.m_rect.Location;
			// Paint-time layouts set the whole inside rectangle and skip the repaint. Normal
			// layouts change only its size and keep the location.
			if ((flags & LayoutFlag.NoVisible) != 0)
			{
				m_frameClient.LayoutClient(evArgs, LayoutClientState.LayoutPaint);
				m_rectInside = evArgs.m_rect;
				return;
			}
			m_frameClient.LayoutClient(evArgs, LayoutClientState.Layout);
			((IAmbientDisplay)m_frameClient).Repaint();
			m_rectInside.Size = evArgs.m_rect.Size;
		}
		public PaintBar Paint(IGraphicsEx gx, ref Rectangle r, PaintBar paintBarBase)
		{
			PaintInfo info = new PaintInfo();
			info.gx = gx;
			info.rMain = m_rectInside;
			// Taken from FullBorderAdornment; it may be set below when a temporary border is used.
			bool bHasSize = (m_flags & FrameState.FullBorderAdornment) != 0;
			IAdornment adornment = m_objBorder;
			// When painting without the client area but with clipping, a border lacking
			// AlwaysVisible is swapped for a temporary SimpleBorder.
			if ((paintBarBase & PaintBar.Client) == 0 && (paintBarBase & PaintBar.AllClipping) != 0 && adornment != null)
			{
				if ((adornment.Flags & AdornmentFlags.AlwaysVisible) == 0)
				{
					adornment = CreateBorderAdornment();
					bHasSize = true;
				}
			}
			// Background makes the passed flags include MustPaintClient, but the value returned to
			// the caller has that bit removed again.
			if ((paintBarBase & PaintBar.Background) != 0)
			{
				paintBarBase |= PaintBar.MustPaintClient;
			}
			PaintBar paint = paintBarBase;
			info.adornment = adornment;
			m_frameClient.GetAdornmentInfo(ref info.adornmentInfo);
			Color colorBack = info.adornmentInfo.clrBack;
			IAdornment adornmentBack = info.adornmentInfo.adornmentBack;
			info.adornmentBack = adornmentBack;
			// The border is drawn unless NoBorder is set, and always when Client is set.
			bool bPaintBorder = (paintBarBase & PaintBar.NoBorder) == 0 || (paintBarBase & PaintBar.Client) != 0;
			if ((paintBarBase & PaintBar.Background) != 0)
			{
				paint &= ~PaintBar.MustPaintClient;
				info.paintBar = paintBarBase | PaintBar.InFrame;
				// Detaching the title clears its Arranged and InFrame flags before the background
				// is painted.
				if (m_objTitle != null)
				{
					ResetTitle(true);
				}
				if (adornment == null)
				{
					ChartHelpers.PaintBackground(ref info, ref m_rectBack, m_objBack, colorBack);
				}
				else if (bHasSize)
				{
					// With a sized border the background is fitted into the border's inner
					// rectangle and painted offset to its location.
					info.adornmentInfo.rBack = r;
					Rectangle rect = r;
					if (bPaintBorder)
					{
						adornment.RecalcLayout(AdornmentItem.None, ref rect, ref info.adornmentInfo.rBack, 1);
					}
					info.adornmentInfo.ptOffset = info.adornmentInfo.rBack.Location;
					info.paintBar |= PaintBar.Offset | PaintBar.BuiltinBorder;
					ChartHelpers.PaintBackground(ref info, ref m_rectBack, m_objBack, colorBack);
					info.paintBar &= ~(PaintBar.BuiltinBorder | PaintBar.NoClip);
				}
			}
			// Pass2, which DoPaint always sets, forces the border to be drawn even when layout
			// found no draw rectangle.
			if ((m_flags & FrameState.FullBorder) != 0 || (paintBarBase & PaintBar.Pass2) != 0)
			{
				info.adornmentInfo.clrBack = colorBack;
				info.adornmentInfo.bNoBack = bHasSize;
				if (bHasSize)
				{
					info.adornmentInfo.adornmentBack = adornmentBack;
				}
				info.adornmentInfo.dockBorder = 0;
				r = m_rectDraw;
				if (adornment != null && bPaintBorder)
				{
					adornment.Draw(AdornmentItem.None, info.gx, ref r, ref info.adornmentInfo, ref info);
				}
			}
			if (m_objTitle != null)
			{
				ResetTitle(false);
			}
			info.paintBar = paintBarBase | PaintBar.InFrame | PaintBar.Client;
			if (bHasSize)
			{
				info.paintBar |= PaintBar.Offset;
			}
			info.r = r;
			PaintBars(paintBarBase, ref info);
			// On return r holds the inside rectangle that the client area paints into.
			r = m_rectInside;
			return paint;
		}
		private void PaintBars(PaintBar paintBar, ref PaintInfo info)
		{
			// Bars are tested against the caller's base flags but painted with the frame's
			// combined flags.
			if ((paintBar & PaintBar.NoBars) != 0)
			{
				return;
			}
			foreach (IDockableBar bar in m_arBars)
			{
				if (bar == null)
					continue;
				if (!bar.Visible)
					continue;
				if (!bar.PaintTest(paintBar))
					continue;
				bar.Paint(info.paintBar, ref info);
			}
		}
		public void SendBarEvent(BarEvent barEvent, object objParam)
		{
			foreach (object obj in m_arBars)
			{
				// Entries that are null or not bars are skipped.
				IDockableBar bar = obj as IDockableBar;
				if (bar != null)
				{
					bar.BarEvent(barEvent, objParam);
				}
			}
		}

		public virtual void Add(IDockableBar bar, bool designMode)
		{
			// The ambient is set before the bar is inserted and before AddToFrame runs.
			AmbientUtils.SetFrameAmbient(bar, m_frameClient);
			int index = GetBarPosition(bar);
			if (index != -1)
			{
				m_arBars.Insert(index, bar);
			}
			else
			{
				m_arBars.Add(bar);
			}
			bar.AddToFrame(this);
		}
		public virtual void RemoveBar(IDockableBar barImpl)
		{
			m_arBars.Remove(barImpl);
			// Full relayout with no graphics, so the gaps and draw rectangle are measured again
			// without the bar.
			RecalcLayout(null, LayoutFlag.FullLayout);
		}
		public virtual void DeleteAll(bool disposing, object controlMain)
		{
			m_arBars.Clear();
			RecalcLayout(null, LayoutFlag.FullLayout);
		}
		public virtual PaintBar PaintInClient(IGraphicsEx gx, ref Rectangle r, PaintBar paint)
		{
			// When FullBorder is set, Paint draws the border, so this method draws nothing.
			if ((m_flags & FrameState.FullBorder) != 0)
			{
				return paint;
			}
			if (m_objBorder != null)
			{
				PaintInfo info = new PaintInfo();
				info.gx = gx;
				info.paintBar = paint | PaintBar.BuiltinBorder;
				GetAdornmentInfo(ref info.adornmentInfo);
				if (this.m_objTitle != null)
				{
					ResetTitle(true);
				}
				m_objBorder.Draw(AdornmentItem.None, gx, ref r, ref info.adornmentInfo, ref info);
			}
			return paint;
		}

		void IPersistable.Serialize(bool storing, IPersistBase persist)
		{
			// Stored as a list of 1 markers, each followed by a bar, ending in a 0 marker; two
			// bars give 1, bar, 1, bar, 0.
			short pos = 1;
			if (storing)
			{
				foreach (IDockableBar value in this.m_arBars)
				{
					if (value == null)
						continue;
					persist.Serialize("_Pos", ref pos, (short)0);
					persist.Serialize("_Contents", value, null, ObjFlags.Create | ObjFlags.Interface);
				}
				pos = 0;
				persist.Serialize("_Pos", ref pos, (short)0);
			}
			else
			{
				for (;;)
				{
					persist.Serialize("_Pos", ref pos, (short)0);
					if (pos == 0)
						break;
					IDockableBar bar = (IDockableBar)persist.Serialize("_Contents", null, null, ObjFlags.Create | ObjFlags.Interface);
					// Loaded bars go through Add, so they are sorted by ZOrder again and attached
					// to this frame.
					Add(bar, false);
				}
			}
			this.m_objBorder = (IAdornment)(persist.Serialize("_Adornment", this.m_objBorder, null, ObjFlags.Create | ObjFlags.Interface));
			this.m_objBack = (IAdornment)(persist.Serialize("_AdornmentBack", this.m_objBack, null, ObjFlags.Create | ObjFlags.Interface));
			if (storing)
			{
				return;
			}
			// After loading, the border needs its host and the FullBorderAdornment bit set again.
			if (this.m_objBorder != null)
			{
				this.m_objBorder.Host = this.m_adornmentHost;
			}
			GetAdornmentInfo(this.m_objBorder);
		}
		public void BeginPaint(IGraphicsEx gx, ref Rectangle r, PaintBar paintBar, out LayoutFlag layoutPaint, out LayoutFlag layoutReset)
		{
			// NoVisible makes LayoutBars set the whole inside rectangle and skip the repaint
			// during painting.
			layoutPaint = LayoutFlag.NoVisible | LayoutFlag.ClientImage | LayoutFlag.PrintLike;
			layoutReset = LayoutFlag.NoVisible;
			if ((paintBar & PaintBar.NoBorder) == 0 || (paintBar & PaintBar.Client) != 0)
			{
				layoutPaint |= LayoutFlag.Border;
			}
			if ((paintBar & PaintBar.Flat) != 0)
			{
				layoutPaint |= LayoutFlag.Print;
			}
			if ((paintBar & PaintBar.Client) == 0 && (paintBar & PaintBar.AllClipping) != 0)
			{
				if (m_objBorder != null && (m_objBorder.Flags & AdornmentFlags.AlwaysVisible) == 0)
				{
					layoutPaint |= LayoutFlag.BuiltinBorder;
				}
				// A clipped paint may use a temporary border, so the reset layout is a full one
				// that rebuilds the flag bits from the stored border.
				layoutReset |= LayoutFlag.FullLayout;
			}
			// A copy keeps the caller's rectangle unchanged by the layout.
			Rectangle r2 = r;
			LayoutBars(gx, layoutPaint, ref r2);
			BarLayoutEventArgs evArgs = new BarLayoutEventArgs(m_objBorder, m_adornmentHost, ref m_rectInside, gx, layoutPaint);
			m_frameClient.LayoutClient(evArgs, LayoutClientState.PreLayoutPaint);
		}
		public void DoPaint(IGraphicsEx gx, ref Rectangle r, PaintBar paintBar, LayoutFlag layoutPaint)
		{
			// The client paints into the inside rectangle that Paint left behind.
			paintBar = Paint(gx, ref r, paintBar | PaintBar.NoClip | PaintBar.Pass2);
			m_frameClient.PaintClient(paintBar, gx, ref m_rectInside);
		}
		public void EndPaint(IGraphicsEx gx, LayoutFlag layoutReset)
		{
			// Runs a layout with the reset flags after painting, undoing paint-time settings such
			// as a temporary border.
			RecalcLayout(gx, layoutReset);
		}

		public void AddObjectToShow(object objToShow)
		{
			// Any object that is not a Title clears the stored title.
			this.m_objTitle = objToShow as Title;
		}
		#region Properties

		/// <summary>
		/// <para>Allows a collection of bars of this dockable frame to be enumerated.</para>
		/// </summary>
		public IEnumerable Bars
		{
			get
			{
				return m_arBars;
			}
		}
		#endregion

		#region Internal Implementation
		/// <summary>
		/// The border is not stored in the frame; callers use it for one layout or paint.
		/// </summary>
		internal IAdornment CreateBorderAdornment()
		{
			IAdornment adorn = new SimpleBorder();
			adorn.Host = m_adornmentHost;
			return adorn;
		}
		internal void ResetTitle(bool detach)
		{
			// Detaching clears both flags and drops the reference. Otherwise only Arranged is
			// cleared and the title is kept.
			if (detach)
			{
				m_objTitle.Flags &= ~(TitleFlags.Arranged | TitleFlags.InFrame);
				m_objTitle = null;
				return;
			}
			m_objTitle.Flags &= ~TitleFlags.Arranged;
		}
		protected void RecalcGaps()
		{
			// Each side keeps the gap of the last visible bar docked there; bars with other dock
			// values add no gap.
			m_rectGaps.left = m_rectGaps.top = m_rectGaps.right = m_rectGaps.bottom = 0;
			foreach (IDockableBar bar in m_arBars)
			{
				if (bar == null)
				{
					continue;
				}
				if (!bar.Visible)
				{
					continue;
				}
				int gap = bar.ExternalGap;
				switch (bar.Dock)
				{
					case DockArea.Left:
						m_rectGaps.left = gap;
						continue;
					case DockArea.Right:
						m_rectGaps.right = gap;
						continue;
					case DockArea.Top:
						m_rectGaps.top = gap;
						continue;
					case DockArea.Bottom:
						m_rectGaps.bottom = gap;
						continue;
				}
			}
		}
		protected void GetAdornmentInfo(IAdornment adornment)
		{
			if (adornment != null && (adornment.Flags & AdornmentFlags.FullBorder) != 0)
			{
				m_flags |= FrameState.FullBorderAdornment;
			}
			else
			{
				m_flags &= unchecked(~FrameState.FullBorderAdornment);
			}
		}
		// By Z Order
		protected int GetBarPosition(IDockableBar barNew)
		{
			// ZOrder 0 means append (-1). Otherwise the bar goes before the first bar with a
			// larger ZOrder or before the first null entry. With ZOrders 1, 3, 5 a new 3 gets
			// position 2, so equal orders keep insertion order.
			int position = 0;
			int zorderNew = barNew.ZOrder;
			if (zorderNew == 0)
			{
				return -1;
			}
			foreach (IDockableBar barOld in m_arBars)
			{
				if (barOld == null)
				{
					return position;
				}
				if (barOld.ZOrder > zorderNew)
				{
					return position;
				}
				++position;
			}
			return position;
		}
		/// <summary>
		/// <para>Paints the frame into the given graphics.</para>
		/// </summary>
		/// <param name="gx">Target graphics.</param>
		/// <param name="r">Rectangle to paint into.</param>
		/// <param name="paintBar">Paint Bar</param>
		public void PaintToGraphics(IGraphicsEx gx, ref Rectangle r, PaintBar paintBar)
		{
			// Setting HasSize keeps LayoutBars from returning early during this paint.
			HasSize = true;
			LayoutFlag layoutPaint;
			LayoutFlag layoutReset;
			BeginPaint(gx, ref r, paintBar, out layoutPaint, out layoutReset);
			DoPaint(gx, ref r, paintBar, layoutPaint);
			EndPaint(gx, layoutReset);
		}
		/// <summary>
		/// <para>Returns the current painting in a bitmap.</para>
		/// </summary>
		/// <param name="size">Size in pixels.</param>
		/// <returns>A bitmap.</returns>
		public Bitmap PaintToBitmap(Size size, PaintBar paintBar)
		{
			GraphicsBuffer doubleBuffer = new BufferGraphics();
			Rectangle r = new Rectangle(0, 0, size.Width, size.Height);
			// The buffer and the rectangle share the requested size, so the paint fills the whole
			// bitmap.
			System.Drawing.Graphics g = doubleBuffer.RequestBuffer(null, size.Width, size.Height);
			GraphicsEx gx = new GraphicsEx(g);
			PaintToGraphics(gx, ref r, paintBar);
			Bitmap bmpRet = doubleBuffer.PaintBuffer(true);
			gx.Dispose();
			doubleBuffer.Dispose();
			return bmpRet;
		}
		/// <summary>
		/// <para>Paints the current painting into a metafile.</para>
		/// </summary>
		/// <param name="size">Size in pixels.</param>
		public void PaintToMetafile(Metafile mf, Size size)
		{
			Graphics g = Graphics.FromImage(mf);
			GraphicsEx gx = new GraphicsEx(g);
			Rectangle r = new Rectangle(0, 0, size.Width, size.Height);
			// The metafile is cleared one pixel wider and taller than the paint area before the
			// fixed set of paint flags is used.
			gx.FillRectangle(Brushes.Transparent, 0, 0, size.Width + 1, size.Height + 1);
#pragma warning disable 618
			PaintToGraphics(gx, ref r, PaintBar.Background | PaintBar.Client | PaintBar.AnyPrint | PaintBar.Intern);
#pragma warning restore 618
			gx.Dispose();
		}

		#endregion
	}
	#endregion
}
