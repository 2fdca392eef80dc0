/*
 * Shows a docked legend for a Statistics object: each study becomes one row with an optional
 * colored check box, its text and, when values are shown, a right-aligned value for the selected
 * series. Set must be called before measuring or painting; until then Initialize measures nothing.
 * Initialize measures all rows lazily while sizeDirty is set, and property setters and bar events
 * set that flag again. OnBarEvent reports that measured size and adds 8 pixels when PopupScroller
 * finds the rows taller than the space. PaintClient draws rows from scrollPos down, and a left
 * click on an interactive study's box toggles its visibility unless the scroll bar takes the
 * click.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using DravoTec.WinForms;
using DravoTec.WinForms.Adornments;
using DravoTec.WinForms.Internal;

#pragma warning disable 1591

namespace DravoTec.WinForms.Statistical
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public sealed class LegendBox: DockableBar, IDisposable, IPersistable, IUIObject, IScrollBarContainer, IDockableBarMouse
	{
		#region Private members

		private IAmbient		ambient;
		private Statistics		statistics;
		private AmbientColor	color;

		/// <summary>
		/// Set whenever fonts, values or studies may change the measured size; Initialize clears it
		/// only after a full measurement.
		/// </summary>
		private bool			sizeDirty = true;
		private AmbientFont		font;
		private Rectangle		rClient;
		private Bitmap			bitmapCheck;
		/// <summary>
		/// Row height in pixels, 1.5 times the font height, shared by painting, scrolling and hit
		/// testing.
		/// </summary>
		private int				itemHeight;
		private	int				width;
		private	int				height;
		/// <summary>
		/// Index of the first row drawn; PopupScroller clamps it to maxPos.
		/// </summary>
		private int				scrollPos;
		/// <summary>
		/// Largest scroll index; a nonzero value means the embedded scroll bar is active and takes
		/// 8 pixels on the right.
		/// </summary>
		private int				maxPos;
		private double			scrollFactor;
		private bool			showValues = true;
		private EmbeddedScrollBar	scrollBar;

		#endregion

		#region Constructors

		public LegendBox()
			:base( ElementColor.eLegendFrame )
		{
			this.PlotAreaOnly	= false;
			this.Dock			= DockArea.Left;
			this.AutoSize		= true;
			this.Border			= DockBorder.Raised1;
			this.ExternalGap	= 12;

			this.color	= new AmbientColor(ElementColor.eLegendText);
			this.font	= new AmbientFont();

			// The check image comes from a resource beside the Statistics type, and white becomes
			// transparent so only the tick covers the study's colored box.
			this.bitmapCheck = new Bitmap(typeof(Statistics), "res.check.bmp");
			this.bitmapCheck.MakeTransparent(Color.White);
			
			ZOrder = 5;
		}

		internal LegendBox(Statistics statistics):this()
		{
			Set(statistics);
		}

		#endregion
		#region Methods

		internal void Set(Statistics statistics)
		{
			this.statistics	= statistics;

			this.ambient	= statistics.Ambient;
		}

		internal void Repaint()
		{
			base.Repaint();
		}

		#endregion
		#region IDisposable, IPersistable, ...
		public void Dispose()
		{
			if (bitmapCheck != null)
			{
				bitmapCheck.Dispose();
				bitmapCheck = null;
			}

			// bitmapCheck is set to null after disposal, so a second Dispose skips it.
			font.Dispose();
		}

		void IPersistable.Serialize(bool saving, IPersistBase p)
		{
			base.Serialize(saving, p);

			FileContents fc = (FileContents)p.FileContents;

			color.Serialize("TextColor",			p);
			font.Serialize("Font", 					p);

			p.Serialize("ShowValues",		ref showValues,	true);

			// Scroll position is saved or loaded only when the file holds view state; style
			// settings always are.
			if ((fc & FileContents.ViewState) != 0)
			{
				p.Serialize("ScrollPosition",	ref scrollPos,			0);
			}
		}

		#endregion
		
		/// <summary>
		/// Both early returns leave sizeDirty set, so measuring is tried again on the next size
		/// request or paint.
		/// </summary>
		private void Initialize(IGraphicsEx gi, ref Rectangle rBar, bool bPrinting)
		{
			if (ambient == null)
				return;

			if (statistics.Studies == null)
				return;

			int h_total	= 0;
			int w_check	= 0;

			bool bDispose = false;
		
			if (gi == null)
			{
				gi = CreateGraphics();
				bDispose = true;
			}
		
			Font f_normal	= Font;
			Font f_bold		= new Font(f_normal, FontStyle.Bold);

			// With a font height of 14, itemHeight is 21 and padding, used for the check box and
			// the indent, is 14.
			itemHeight	= (int)(f_normal.Height * 1.5);
			int padding	= f_normal.Height;

			int w_text		= 0;
			int w_value		= 0;	
			int w_indent	= 0;
			int w_title		= 0;

			int selectedSeries = this.statistics.SelectedSeries;
			foreach (IStudy study in statistics.Studies)
			{								
				Font f = study.Bold ? f_bold : f_normal;

				w_indent	= study.Indented ? padding : 0;
				w_check		= (study.Interactive || study.Visible) ? padding : 0;

				Size sString = gi.MeasureString(study.Text, f, 0, false).ToSize();

				double maxValue = ((Axis)statistics.Chart.AxisY).Max;

				// Sets extra digit width for blank values: a Y maximum of 5000 gives (int)Log10 =
				// 3, and a maximum below 1 gives 3.
				int itemDigits = maxValue < 1 ? 3 : (int)Math.Log10(maxValue);

				string szValue = showValues ? study.GetValue(selectedSeries) : null;

				if (szValue == null && w_check == 0)
				{
					// Entries without a box and without a value only need their title
					w_title = Math.Max(w_title, sString.Width + w_indent);
				}
				else
				{
					// A value made only of spaces is measured as zeros, three spaces plus 3 digits
					// becoming six zeros, so the column is wide enough for a real number.
					if (szValue != null && szValue.Length > 0 && szValue.Trim().Length == 0)
						szValue = new string('0', szValue.Length + itemDigits);

					Size szValueBox = (szValue != null) ? gi.MeasureString(szValue, f, 0, false).ToSize() : new Size(0, 0);

					w_text	= Math.Max(w_text, sString.Width + w_check + w_indent + padding);
					w_value	= Math.Max(w_value, szValueBox.Width);
				}

				h_total += itemHeight;
			}

			f_bold.Dispose();

			if( bDispose == true )
				((IDisposable)gi).Dispose();

			// Text and value columns sit side by side; title-only rows need just their own width,
			// so the widest of the two layouts wins.
			width		= Math.Max(w_text + w_value, w_title);
			height		= h_total;

			// Measurements are now current, so later size requests and paints skip measuring until
			// something sets sizeDirty again.
			sizeDirty = false;
		}
		/// <summary>
		/// Returns the width to reserve for a scroll bar: with height 210, r.Height 150 and
		/// itemHeight 21, maxPos is Ceiling(60 / 21) = 3, the thumb ratio is 150 / 210 ≈ 0.71, and
		/// 8 is returned.
		/// </summary>
		private int PopupScroller(ref Rectangle r)
		{	
			if (height > r.Height)
			{
				maxPos			= (int)Math.Ceiling((double)(height - r.Height) / (double)itemHeight);
				scrollPos		= Math.Min(scrollPos, maxPos);
				scrollFactor	= (double)r.Height / (double)height;

				if (scrollBar == null)
					scrollBar = new EmbeddedScrollBar(this);

				scrollBar.Position = scrollPos;
				scrollBar.Initialize(
					r.Height - 1,
					scrollFactor, maxPos,
					EmbeddedScrollBar.Flags.DrawBox|EmbeddedScrollBar.Flags.Top2Bottom);

				return 8;
			}
			else
			{
				// When every row fits, the scroll state resets and the scroll bar is dropped, so
				// the mouse handlers stop forwarding to it.
				this.maxPos	= scrollPos = 0;
				this.scrollBar	= null;
			}
			return 0;
		}
		#region IScrollBarContainer Members

		void IScrollBarContainer.UpdateScrollPosition(EmbeddedScrollBar scrollBar)
		{		
			this.scrollPos = scrollBar.Position;
			Repaint();
		}

		#endregion

		protected override int OnBarEvent(BarEvent barEvent, object param)
		{
			switch (barEvent)
			{
				// The layout asks for the best size; measuring happens here only if sizeDirty,
				// while the scroll check runs every time because the available height may differ.
				case BarEvent.GetBestSize:
				{					
					BarBestSize sizes	= (BarBestSize)param;
					int			display	= sizes.rTotal.Width;

					Rectangle r = new Rectangle(
						0, 0,
						display,
						sizes.sizeAvail.Height);
					
					if (sizeDirty)
						this.Initialize(null, ref r, sizes.printing);
					
					sizes.size.Width		= width + PopupScroller(ref r);
					sizes.size.Height		= height;

					break;
				}
				case BarEvent.SettingsChanged:
					// Only a true settings flag marks the size dirty; ValuesChanged always does,
					// and repaints when param is nonzero.
					if ((bool)param)
					{
						sizeDirty = true;
					}
					break;
				case BarEvent.ValuesChanged:
					sizeDirty = true;
					if ((int)param != 0)
						this.Repaint();
					break;
			}
			return 0;
		}		


		protected override bool PaintClient(PaintBar paint, ref PaintInfo paintInfo)
		{	
			if (this.statistics.Studies == null)
			{
				return false;
			}
			if (this.statistics.Chart == null)
			{
				return false;
			}

			IGraphicsEx gi = paintInfo.gx;
		
			// Uses ambient without a null check, so Set must have been called before a paint.
			ambient.PrepareGraphics(gi);

			bool	bPrinting	= (PaintBar.PrintPreview & paint) != 0;

			if (sizeDirty)
			{
				Initialize(paintInfo.gx, ref paintInfo.rClient, bPrinting);
			}

			rClient = paintInfo.rClient;

			Font fontNormal	= Font;
			Font fontBold	= new Font(fontNormal, FontStyle.Bold);

			int boxSize	= fontNormal.Height;

			Rectangle rItems = rClient;
			// Rows start a third of the font height below the top, such as 5 pixels for a font
			// height of 15.
			rItems.Inflate(0, -boxSize / 3);

			if (maxPos != 0)
				rItems.Width -= 8;

			int hItem	= (int)(fontNormal.Height * 1.5);
			int yPos	= rItems.Y;
				
			Color clrText = TextColor;

			DrawText leftText = new DrawText(
				clrText,
				StringAlignment.Near,
				StringAlignment.Near,
				DrawTextStyles.NoWrap | DrawTextStyles.NoClip);

			DrawText rightText = new DrawText(
				clrText,
				StringAlignment.Far,
				StringAlignment.Near,
				DrawTextStyles.NoWrap | DrawTextStyles.NoClip);

			int itemNum	= 0;
			var pen		= new Pen(clrText);
			int selectedSeries = this.statistics.SelectedSeries;

			foreach (IStudy study in statistics.Studies)
			{				
				// Rows above scrollPos are counted but not drawn, so drawing starts at the top of
				// rItems with row scrollPos.
				if (itemNum++ < scrollPos)
					continue;

				int xPos = rItems.X;

				if (study.Indented)
				{
					xPos += boxSize;
				}	

				bool bInteractive	= study.Interactive;
				bool bVisible		= study.Visible;

				// The box outline appears for visible or interactive studies; only visible ones
				// are filled with the study color, and only those that are also interactive get
				// the check image.
				if (bInteractive || bVisible)
				{
					if (bVisible)
					{
						Brush backColor = new SolidBrush(study.Color);					
						gi.FillRectangle(
							backColor, xPos, yPos+1, boxSize-2, boxSize-2);
						backColor.Dispose();	

						if (bInteractive)
						{
							gi.DrawImage(
								bitmapCheck,
								xPos,
								yPos + 1);
						}
					}

					gi.DrawRectangle(
						pen, xPos, yPos+1, boxSize-2, boxSize-2);
					
					xPos += boxSize;
				}

				Font f = study.Bold ? fontBold : fontNormal;

				leftText.DrawString(gi, f, study.Text, new Point(xPos, yPos));

				if (showValues)
				{
					string szValue = study.GetValue(selectedSeries);
					// Values are drawn right-aligned against rItems.Right, which is already
					// narrowed when the scroll bar is present.
					rightText.DrawString(gi, f, szValue, new Point(rItems.Right, yPos));
				}

				yPos	+= hItem;
			}
			
			pen.Dispose();
			fontBold.Dispose();
			leftText.Dispose();
			rightText.Dispose();

			// The scroll bar is painted after the rows so it lies over their right edge.
			if (maxPos != 0)
				PopupScroller(gi, bPrinting);

			return true;
		}

		#region Scrollbar
		private void PopupScroller(IGraphicsEx gi, bool bPrinting)
		{
			Rectangle rScroll = new Rectangle(rClient.Right - 8, 
				rClient.Top, 8, rClient.Height - 1);

			scrollBar.Paint(
				gi, BackColor,
				((IAmbientDisplay)ambient).GetElementColor(ElementColor.eMask),
				ref rScroll);
		}

		#endregion

		#region hittest

		HitType IHitTestElement.HitType
		{
			get
			{
				return HitType.DockableBar;
			}
		}

		object IHitTestElement.ContextData
		{
			get
			{
				return null;
			}
		}

		#endregion

		#region IUIObject Members
		
		int IUIObject.GetCommandMenu()
		{
			// Legend commands are consecutive from LegendLeft, so adding the Dock value selects
			// the command for the current side and marks it checked.
			CommandId id = CommandId.LegendLeft + (int)this.Dock;
			ICommand cmd = ambient.GetCommand(id);
			cmd.Checked = true;

			return (int)CtxtMenuId.LegendBox;
		}
		
		void IUIObject.OnCommandEvent(
			object sender, CommandsEventArgs e, ref bool fValidateCommand)
		{
			CommandId cmdid = (CommandId)e.nID;
		
			switch (cmdid)
			{
				case CommandId.LegendLeft:
					// The dock side arrives in nID2 together with the LegendLeft command id.
					this.Dock = (DockArea)e.nID2;
					return;
				case CommandId.LegendFont:
					Font = StudyHelpers.SelectFont(Font);
					return;
			}
		}

		object IUIObject.GetValue(UIValue valueid)
		{
			switch (valueid)
			{
				case UIValue.StatisticalAPI:
					return this.statistics;
			}
			return null;
		}

		string IUIObject.GetString(UIString stringid)
		{
			switch (stringid)
			{
				case UIString.UniqueId:
					return "L";
			}
			return null;
		}

		#endregion

		bool IUIObject.MouseTrack(int x, int y)
		{
			return false;
		}

		
		/// <summary>
		/// Maps a point to a study only over its box column: with itemHeight 21, y 50 below
		/// rClient.Y and scrollPos 1, row 2 + 1 = 3 is used; x must be below 21, or between 21 and
		/// 42 for indented studies.
		/// </summary>
		private IStudy StudyFromPoint(int x, int y)
		{
			int item = (y - rClient.Y) / itemHeight;
			item += scrollPos;

			if (item < statistics.Studies.Count)
			{
				IStudy popStudy = statistics.Studies[item];

				if (popStudy.Indented)
				{
					if (x > itemHeight && x < itemHeight * 2)
						return popStudy;
				}
				else if (x < itemHeight)
				{
					return popStudy;
				}
			}

			return null;
		}

		#region IDockableBarMouse Members

		bool IDockableBarMouse.OnMouseDown(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				if (scrollBar != null)
				{
					// The scroll bar gets the press first; if it takes it, no study is toggled.
					if (scrollBar.OnMouseDown(e.X, e.Y))
					{
						return true;
					}
				}

				IStudy studyPopupper = StudyFromPoint(e.X, e.Y);

				if (studyPopupper != null)
				{
					// Only interactive studies can be toggled; the cast to Study requires that
					// concrete type before listeners hear of the change.
					if (studyPopupper.Interactive == true)
					{
						studyPopupper.Visible = !(studyPopupper.Visible);
						statistics.OnStudyChanged(new StudyChangedEventArgs((Study)studyPopupper));
						Repaint();
					}
				}
			}

			return false;
		}
	
		bool IDockableBarMouse.OnMouseMove(MouseEventArgs e)
		{
			if(scrollBar != null)
				scrollBar.OnMouseMove(e.X, e.Y);

			return false;
		}

		bool IDockableBarMouse.OnMouseUp(MouseEventArgs e)
		{
			if (this.scrollBar != null)
				this.scrollBar.OnMouseUp();
			return false;
		}
		void IDockableBarMouse.OnMouseHover()
		{
		}

		void IDockableBarMouse.OnMouseLeave()
		{
		}
		void IDockableBarMouse.OnMouseEnter()
		{
		}
		void IDockableBarMouse.OnCancel()
		{
			// Ends a scroll-bar drag still in progress when the mouse action is cancelled.
			if(scrollBar != null)
				if(scrollBar.IsTracking())
					scrollBar.EndTrack();
		}

		#endregion

		/// <summary>
		/// Marks the size dirty and optionally repaints; the layout is not recalculated here, which
		/// is why the Font and ShowValues setters call RecalcFrameLayout too.
		/// </summary>
		internal void SetValuesChanged(bool repaint)
		{
			this.sizeDirty = true;
			if (repaint)
				Repaint();
		}

		protected override DockBorder DefaultDockBorder
		{
			get
			{
				return DockBorder.Raised1;
			}
		}

		protected override DockArea DefaultDock
		{
			get
			{
				return DockArea.Left;
			}
		}

		public override string ToString()
		{
			return "Legend Box";
		}

		#region Properties

		[NotifyParentProperty(true)]
		public Font Font
		{
			get {return font.Get((IAmbientDisplay)this.ambient);}
			set {font.Set(value);SetValuesChanged(true);RecalcFrameLayout(true);}
		}

		[NotifyParentProperty(true)]
		public Color TextColor
		{
			get {return color.Get((IAmbientDisplay)this.ambient);}
			// Color does not change the measured size, so a repaint is enough.
			set {color.Set(value);Repaint();}
		}

		[NotifyParentProperty(true)]
		[Browsable(false)]
		[DefaultValue(true)]
		public bool ShowValues
		{
			get {return showValues;}
			set {this.showValues = value; SetValuesChanged(true); RecalcFrameLayout(true);}
		}
		#endregion

		public void SizeToFit()
		{
			RecalcFrameLayout(true);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeTextColor()
		{
			// A color is written out only when set explicitly rather than taken from the ambient
			// settings.
			return (color.IsFromAmbient == false);
		}

		/// <summary>
		/// Resets TextColor: the text takes the ambient color again.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetTextColor()
		{
			color.Set(Color.Empty);
		}

		/// <summary>
		/// Resets ShowValues to its default.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetShowValues()
		{
			showValues = true;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeFont()
		{
			// As with TextColor, the font is written out only when set explicitly.
			return (font.IsFromAmbient == false);
		}
	}
}
