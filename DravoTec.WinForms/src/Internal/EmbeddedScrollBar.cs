/*
 * Draws a small scroll bar inside an owner's surface and turns mouse input into a scroll position
 * that it reports back to the owner through UpdateScrollPosition. The owner calls Initialize to
 * set range, thumb size and style, then Paint with the bar's rectangle, which also lays out the
 * thumb used for hit testing. A mouse-down first hit-tests the thumb and then the two arrow
 * buttons: a press on the thumb starts a drag, and a press on an arrow or the track area starts a
 * repeating timer. OnMouseUp or CancelTrack ends either mode.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace DravoTec.WinForms.Internal
{
	public sealed class EmbeddedScrollBar : IDisposable
	{
		public const int SizeInPixels = 8;
		[Flags]
		public enum Flags
		{
			None        = 0,
			Horz        = 0x00000001,
			DrawBox     = 0x00000002,
			Top2Bottom  = 0x00000004,
			Hidden      = 0x00000008,
			DelayMove   = 0x00000010
		}
		
		/// <summary>
		/// The first repeat fires after 500 ms and later repeats every 100 ms, like a held keyboard
		/// key.
		/// </summary>
		private const int DelayExecution = 500;
		private const int DelayInterval = 100;
		
		public EmbeddedScrollBar(IScrollBarContainer owner)
		{
			this.owner = owner;
		}
		
		public void Dispose()
		{
			if (timer != null)
				timer.Dispose();
		}
		
		/// <summary>
		/// Clears the previous hit first, so a thumb hit leaves hit null; Track relies on that null
		/// to mean a drag. The arrow buttons are rebuilt from the current box and thumb on each
		/// call.
		/// </summary>
		public bool IsHit(int x, int y)
		{
			ScrollButton ah;
			bool vh = false;
			ScrollButton[] ai;
			int i;
			
			hit = null;
			
			if (thumb.Contains(x, y))
				return true;
			
			ai = GetArrows();

			for (i = 0; i < ai.Length; ++i)
			{
				ah = ai[i];
				if (ah.HitTest(x, y))
				{
					hit = ah;
					vh = true;
					break;
				}
			}
			return vh;
		}
		
		public bool OnMouseDown(int x, int y)
		{
			if ((Visible) && (IsHit(x, y)))
			{
				BeginTrack(x, y);
				return true;
			}

			return false;
		}
		
		public bool OnMouseMove(int x, int y)
		{
			if (tracking)
			{
				Track(x, y);
				return true;
			}

			return false;
		}
		
		public bool OnMouseUp()
		{
			if (tracking)
			{
				EndTrack();
				tracking = false;
				return true;
			}

			return false;
		}
		
		#region Timer

		/// <summary>
		/// Repeats a step while the press is on an arrow glyph, or while the pressed point lies
		/// outside the thumb as last painted. A track-area press therefore keeps paging until the
		/// thumb reaches the pointer.
		/// </summary>
		private void OnTimer(object Sender, EventArgs e)
		{
			if (hit != null)
			{
				if ((!hit.IsHovered()) || (!thumb.Contains(mouselastpos)))
				{
					MoveOnTimer();
				
					timer.Interval = DelayInterval;
				}
			}
		}
		
		#endregion
		
		#region Mouse Tracking
		/// <summary>
		/// Expects IsHit to have set hit just before, as OnMouseDown does. It records the start
		/// position and pointer so that Track can measure the drag from a fixed origin.
		/// </summary>
		public UITrackDirection BeginTrack(int x, int y)
		{
			trackpos = position;
			tracking = true;
			mouselastpos = new System.Drawing.Point(x, y);

			if (hit != null)
			{
				timer = new Timer();
				timer.Interval = DelayExecution;
				timer.Tick += new EventHandler(OnTimer);

				// Makes one step at once so that a single click moves immediately; the timer only
				// covers the press being held.
				MoveOnTimer();
				timer.Start();

				return UITrackDirection.OnArrow;
			}

			if (Horizontal)
				return UITrackDirection.Horz;
			return UITrackDirection.Vert;
		}

		/// <summary>
		/// The new position is the start position plus the pointer offset scaled by max over the
		/// free track length. Example: Box.Width 100, thumbsize 20 and max 77 give a divisor of 77,
		/// so a 10 px drag adds 10.
		/// </summary>
		public void Track(int x, int y)
		{
			int oldposition;
			int d;
			int size;
			bool isChanged;

			// A press on an arrow or the track area is driven by the timer, not by pointer motion.
			if (hit != null)
				return;

			if ((Style & Flags.Horz) != 0)
			{
				size = Box.Width;
				oldposition = trackpos + (x - mouselastpos.X)*max/(size - 3 - thumbsize);
			}
			else
			{
				// Upward motion is positive because the unflipped vertical bar draws position 0 at
				// the bottom. Top2Bottom reverses the sign.
				d = mouselastpos.Y - y;
				size = Box.Height;

				if ((Style & Flags.Top2Bottom) != 0)
					d = - d;
				oldposition = trackpos + (d* max)/ (size - 3 - thumbsize);
			}
			// Clip values
			oldposition = System.Math.Min(oldposition, max);
			oldposition = System.Math.Max(oldposition, 0);

			// If the value iof the value has changed
			isChanged = oldposition != position;

			position = oldposition;
			// With DelayMove the owner is told only once, in EndTrack.
			if (isChanged && (Style & Flags.DelayMove) == 0)
				owner.UpdateScrollPosition(this);
		}

		public void EndTrack()
		{
			if ((Style & Flags.DelayMove) != 0)
			{
				if (position != trackpos)
					owner.UpdateScrollPosition(this);
			}

			// If ti is a timer, stop it.
			if (timer != null)
			{
				timer.Stop();
				timer.Dispose();
				timer = null;
			}

			tracking = false;
		}

		/// <summary>
		/// Restores the start position and returns whether it had changed. It does not notify the
		/// owner of the revert, but under DelayMove EndTrack may already have reported the moved
		/// position.
		/// </summary>
		public bool CancelTrack()
		{
			EndTrack();

			bool vh = (position != trackpos);
			position = trackpos;

			return vh;
		}

		public bool IsTracking()
		{
			return tracking;
		}

		/// <summary>
		/// The page step in the track area is the arrow step times factor. The result is clamped to
		/// 0..max and always reported to the owner.
		/// </summary>
		void MoveOnTimer()
		{
			int d;

			if (hit != null)
			{
				d = hit.GetStep(!((Style & Flags.Top2Bottom) == 0));

				if (hit.IsHovered())
					d *= factor;

				position += d;

				position = System.Math.Max(position, 0);
				position = System.Math.Min(position, max);

				if (owner != null)
					owner.UpdateScrollPosition(this);
			}
		}
		#endregion

		public int Position
		{
			get
			{
				return position;
			}
			// Stored as given. Unlike dragging and stepping, this path does not clamp to 0..max.
			set
			{
				position = value;
			}
		}
		public int Size
		{
			get
			{
				return max;
			}
		}
		public double ViewPercentage
		{
			get
			{
				return proportion;
			}
		}

		public Rectangle Box
		{
			get
			{
				return box;
			}
		}
		public bool Horizontal
		{
			get
			{
				return (Style & Flags.Horz) != 0;
			}
		}

		public bool Visible
		{
			get
			{
				return (Style & Flags.Hidden) == 0;
			}
			set
			{
				if (value)
					Style &= (~Flags.Hidden);
				else
					Style |= Flags.Hidden;
			}
		}

		public bool IsActive
		{
			get
			{
				// The max > 0 guard also keeps the painting code from dividing by zero.
				return max > 0 && Visible;
			}
		}										   
	
		public Flags ScrollFlags
		{
			get
			{
				return Style;
			}
			set
			{
				Style = value;
			}
		}

		void OnEmmbededPaint(IGraphicsEx gx, System.Drawing.Color aColor, System.Drawing.Color tColor)
		{
			Pen pen;
			Brush brushT, brushB;
			ScrollButton[] ai;
			ScrollButton ah;
			SmoothFlags sf;
			bool horizontal;
			bool invert;
			int boxsize;
			
			if (!IsActive)
				return;

			horizontal = (Style & Flags.Horz) != 0;
			invert = (Style & Flags.Top2Bottom) != 0;
			if (thumbsize < SizeInPixels)
				thumbsize = SizeInPixels;
			
			// Each end keeps an arrow cell of SizeInPixels plus a 2 px margin. Example: width 120,
			// thumbsize 20, position 50 and max 100 give a track of 100 and place the thumb at X +
			// 10 + 80*50/100 = X + 50.
			boxsize = 2 + SizeInPixels;
			if (horizontal)
			{
				int width = box.Width - 2*SizeInPixels - 4;
				int facx = box.X + boxsize + ((width - thumbsize) * position)/max;
				thumb = new Rectangle(facx, box.Y + 2, thumbsize, 5);
			}
			else
			{
				int width = box.Height - 2*SizeInPixels - 4;
				int offset = boxsize + ((width - thumbsize) * position)/max;
				int facy;
				if (invert)
					facy = box.Top + offset;
				else
					facy = box.Bottom - thumbsize - offset;
				thumb = new Rectangle(box.X + 2, facy, 5, thumbsize);
			}

			// Rectangles are filled with smoothing off for crisp edges, and the caller's setting
			// is restored before the arrows are drawn.
			sf = gx.Smooth;
			gx.Smooth = 0;

			if ((Style & Flags.DrawBox) != 0)
			{
				brushT = new SolidBrush(aColor);
				try
				{
					gx.FillRectangle(brushT, box.X, box.Y, box.Width, box.Height);
				}
				finally
				{
					if(brushT != null) brushT.Dispose();
				}

				pen = CreatePen(tColor, 1);
				try
				{
					gx.DrawRectangle(pen, box.X, box.Y, box.Width, box.Height);
				}
				finally
				{
					if(pen != null) pen.Dispose();
				}
			}

			brushB = new SolidBrush(tColor);
			gx.FillRectangle(brushB, thumb.X, thumb.Y, thumb.Width, thumb.Height);
			gx.Smooth = sf;
			
			ai = GetArrows();
			for (int i = 0; i < ai.Length; i++)
			{
				ah = ai[i];
				ah.Draw(gx, brushB);
			}

			brushB.Dispose();
		}

		#region Ownerdraw
		public void Paint(IGraphicsEx gx, Color colorBox, Color colorThumb, ref Rectangle rBox)
		{
			box = rBox;
			OnEmmbededPaint(gx, colorBox, colorThumb);
		}
		#endregion

		/// <summary>
		/// view is the full content length implied by the visible share, and the track excludes
		/// both arrow cells. Example: windowSize 200, viewPercentage 0.5 and scrollSize 100 give
		/// view 400, a track of 184, factor 18400/216 = 85 and thumbsize 92.
		/// </summary>
		public void Initialize(int windowSize, double viewPercentage, int scrollSize, Flags flags)
		{
			int view;

			max = scrollSize;
			// Keeps the existing position within the new range when the range shrinks.
			position = System.Math.Min(max, position);
			proportion = viewPercentage;
			Style = flags;

			view = (int)(windowSize / proportion);
			windowSize -= 2*SizeInPixels;

			if (view > windowSize)
			{
				factor = (windowSize*max)/(view - windowSize);
			}
			else
			{
				factor = 0;
			}

			thumbsize = (int)(proportion*windowSize);
			if (thumbsize > windowSize)
				thumbsize = windowSize;
		}

		ScrollButton[] GetArrows()
		{
			ScrollButton[] ai = new ScrollButton[2];

			if ((Style & Flags.Horz) != 0)
			{
				ai[0] = new ScrollButton(box, thumb, ScrollDirection.Left);
				ai[1] = new ScrollButton(box, thumb, ScrollDirection.Right);
			}
			else
			{
				ai[0] = new ScrollButton(box, thumb, ScrollDirection.Up);
				ai[1] = new ScrollButton(box, thumb, ScrollDirection.Down);
			}
			return ai;
		}

		#region Helper Functions
		private static Pen CreatePen(System.Drawing.Color color, float penSize)
		{
			return new Pen(color, penSize);
		}

		#endregion
		#region Arrow Info
		enum ScrollDirection
		{
			Up,
			Down,
			Left,
			Right
		}
		
		/// <summary>
		/// Each button holds a 6 px glyph cell at one end of the bar and the track strip between
		/// that end and the thumb. A hit on the strip sets the flag that IsHovered reports.
		/// </summary>
		class ScrollButton
		{
			public const int ButtonLength = 9;

			public ScrollButton(Rectangle rBox, Rectangle rThumb, ScrollDirection related)
			{
				this.related = related;
				switch (related)
				{
					case ScrollDirection.Down:
						box = new System.Drawing.Rectangle(((rBox.X + 1)), ((rBox.Bottom - SizeInPixels + 1)), 6, 6);
						rect = new System.Drawing.Rectangle(rThumb.X, rThumb.Bottom + 1, rThumb.Width, rBox.Bottom - ButtonLength - rThumb.Bottom - 2);
						break;
					case ScrollDirection.Up:
						box = new System.Drawing.Rectangle(((rBox.X + 1)), ((rBox.Y + 1)), 6, 6);
						rect = new System.Drawing.Rectangle(rThumb.X, rBox.Y + ButtonLength + 1, rThumb.Width, rThumb.Y - (rBox.Y + ButtonLength) - 2);
						break;
					case ScrollDirection.Left:
						box = new System.Drawing.Rectangle(((rBox.X + 1)), ((rBox.Y + 1)), 5, 6);
						rect = new System.Drawing.Rectangle(rBox.X + ButtonLength + 1, rThumb.Y, rThumb.X - (rBox.X + ButtonLength) - 2, rThumb.Height);
						break;
					case ScrollDirection.Right:
						box = new System.Drawing.Rectangle(rBox.Right - SizeInPixels + 2, ((rBox.Y + 1)), 6, 6);
						rect = new System.Drawing.Rectangle(rThumb.Right + 1, rThumb.Y, rBox.Right - ButtonLength - rThumb.Right - 2, rThumb.Height);
						break;
				}
			}
				
			public ScrollDirection Direction
			{
				get
				{
					return related;
				}
			}
			
			/// <summary>
			/// Returns +1 or -1 so that Up and Right increase position on an unflipped bar; the
			/// invert flag swaps the vertical signs.
			/// </summary>
			public int GetStep(bool invert)
			{
				int dif;
				
				dif = 1;
				switch (Direction)
				{
					case ScrollDirection.Up:
						if (invert)
							dif = -dif;
						break;
					case ScrollDirection.Down:
						dif = -1;
						if (invert)
							dif = -dif;
						break;
					case ScrollDirection.Left:
						dif = -1;
						break;
				}
				return dif;
			}
			public void Draw(IGraphicsEx gx, Brush brushT)
			{
				Point[] pts;			
				Rectangle mask;
				SmoothFlags f;
				
				pts = null;		// To avoid warning
				mask = Rectangle.Empty;
				
				switch (Direction)
				{
					case ScrollDirection.Left:
						pts = new Point[3] {
							new Point(box.X, (box.Y + box.Bottom)/2),
							new Point(box.Right, box.Y), 
							new Point(box.Right, box.Bottom)};
						// The 1 px mask stripe beside the glyph is filled with smoothing off, and
						// the triangle is then filled with the caller's smoothing setting.
						mask = new Rectangle(box.Right + 1, box.Y, 1, 8);
						break;
					case ScrollDirection.Down:
						pts = new Point[3] {
							new Point((box.X + box.Right)/2, box.Bottom),
							new Point(box.Right, box.Y), 
							new Point(box.X, box.Y)};
						mask = new Rectangle(box.X, box.Y - 2, 8, 1);
						break;
					case ScrollDirection.Right:
						pts = new Point[3] {
							new Point(box.Right, (box.Y + box.Bottom)/2),
							new Point(box.X, box.Y), 
							new Point(box.X, box.Bottom)};
						mask = new Rectangle(box.X - 2, box.Y, 1, 8);
						break;
					case ScrollDirection.Up:
						pts = new Point[3] {
							new Point((box.X + box.Right)/2, box.Y),
							new Point(box.Right, box.Bottom), 
							new Point(box.X, box.Bottom)};
						mask = new Rectangle(box.X, box.Bottom + 1, 8, 1);
						break;
				}
				f = gx.Smooth;
				gx.Smooth = 0;
				gx.FillRectangle(brushT, mask);
				gx.Smooth = f;
				gx.FillPolygon(brushT, pts);
			}
			/// <summary>
			/// A glyph hit returns true with the strip flag cleared, so MoveOnTimer then moves by
			/// single steps rather than by pages.
			/// </summary>
			public bool HitTest(int x, int y)
			{
				hitthumb = false;
				if (box.Contains(x, y))
					return true;
				
				hitthumb = rect.Contains(x, y);
				
				return hitthumb;
			}
			public Rectangle ArrowRect
			{
				get
				{
					return box;
				}
			}
			public Rectangle TrackRect
			{
				get
				{
					return rect;
				}
			}
			public bool IsHovered()
			{
				return hitthumb;
			}
			
			Rectangle box;
			Rectangle rect;
			ScrollDirection related;
			bool hitthumb;
		}
		#endregion

		private IScrollBarContainer owner;
		private Rectangle thumb;
		
		private int position			= 0;
		private int thumbsize			= 0;
		/// <summary>
		/// Page step used for presses on the track area; it is 0 when the content fits, so those
		/// presses do not move.
		/// </summary>
		private int factor				= 0;
		private int max					= 0;
		private Flags Style				= Flags.None;
		private double proportion		= 0;
		private bool tracking			= false;
		/// <summary>
		/// Position when tracking began; used as the drag origin and as the baseline for DelayMove
		/// and CancelTrack.
		/// </summary>
		private int trackpos				= 0;
		private Rectangle box;
		/// <summary>
		/// Pointer position at mouse-down; it is not updated while dragging.
		/// </summary>
		private System.Drawing.Point mouselastpos;
		/// <summary>
		/// Arrow button pressed in the current track; null when the thumb was pressed.
		/// </summary>
		private ScrollButton hit;
		private Timer timer;
	}
}
