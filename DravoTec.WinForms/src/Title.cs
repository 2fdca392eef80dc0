/*
 * Models a chart title: a text string docked to one side of the chart that is measured, laid out,
 * painted and edited in place. A host first hands in an ambient through one of the two SetAmbient
 * methods. Colors and font are resolved against that ambient. Setters that change size call
 * UpdateMargin, and purely visual setters call Repaint. During layout ArrangeTitle reserves margin
 * space. DrawTitle then carves the title rectangle out of the docked area, paints the background,
 * hands the text to Draw and keeps the rectangle in titleRect. StartEditing lays a TextBox over
 * that rectangle, and the key and focus handlers commit or cancel the edit and detach themselves.
 */
namespace DravoTec.WinForms
{
	using DravoTec.WinForms;
	using DravoTec.WinForms.Internal;

	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;

	[DefaultProperty("Text")]
	public class Title: System.MarshalByRefObject, IRequiresAmbient, IRequiresFrameAmbient, IPersistable, IUIObject, IRequiresIndex, IDisposable
	{
		void IDisposable.Dispose()
		{
			// Releases the ambient font wrapper; the two AmbientColor fields are left untouched.
			font.Dispose();
		}

		/// <summary>
		/// Defaults are docked at top and centered both ways. PlotAreaOnly is set, and index stays
		/// -1 until SetIndex runs. Colors and font stay ambient-derived until set explicitly.
		/// </summary>
		public Title()
		{
			this.textColor = new AmbientColor(ElementColor.Title);
			this.background = new AmbientColor(ElementColor.TitleBack);
			this.font = new AmbientFont();
			dock = DockArea.Top;
			alignment = alignmentDef = StringAlignment.Center;
			lineAlignment = lineAlignmentDef = StringAlignment.Center;
			this.flags = TitleFlags.PlotAreaOnly;
			indentation = TITLE_INDENTATION;
			separation = TITLE_SEPARATION;
			this.index = -1;
		}

		/// <summary>
		/// The ambient must also implement IFrameAmbient, or the cast throws. An existing link is
		/// re-initialised with the new host, and the margin is recomputed for the new display.
		/// </summary>
		void IRequiresAmbient.SetAmbient(IAmbient ambient)
		{
			rootAmbient = ambient;
			ambientDisplay = (IFrameAmbient)ambient;
			if (link != null)
				link.Init(this, (ILinkHost)ambient);
			UpdateMargin();
		}


		void IRequiresFrameAmbient.SetAmbient(IFrameAmbient frameAmbient)
		{
			// With rootAmbient cleared, GetCommandMenu returns -1 and StartEditing returns at
			// once, so a frame-only host gets no command menu or in-place editing.
			rootAmbient = null;
			ambientDisplay = frameAmbient;
			UpdateMargin();
		}

		/// <summary>
		/// The same method serves load and store. Each Serialize call returns the value to keep, so
		/// every field is reassigned from its result. Sections run only when their FileContents bit
		/// is present.
		/// </summary>
		void IPersistable.Serialize(bool store, IPersistBase iSerializer)
		{
			FileContents contents = (FileContents)iSerializer.FileContents;
			if ((contents & FileContents.General) != 0)
			{
				dock = (DockArea)iSerializer.Serialize("Dock", dock, DefaultDock);
				alignment = (StringAlignment)iSerializer.Serialize("Alignment", alignment, alignmentDef);
				lineAlignment = (StringAlignment)iSerializer.Serialize("LineAlignment", lineAlignment, lineAlignmentDef);
				link = Link.SerializeLink(iSerializer, link);
				// When bit 2 of the serializer flags is set, PlotAreaOnly and RichText are written
				// as separate named entries. Otherwise the whole flag set is one "Flags" entry,
				// with PlotAreaOnly as its default.
				if (((int)iSerializer.Flags & 2) != 0)
				{
					flags = (TitleFlags)ChartHelpers.SerializeFlag(iSerializer, "PlotAreaOnly", (uint)flags, (uint)TitleFlags.PlotAreaOnly, true, true);
					flags = (TitleFlags)ChartHelpers.SerializeFlag(iSerializer, "RichText", (uint)flags, (uint)TitleFlags.RichText, false, true);
				}
				else
					flags = (TitleFlags)iSerializer.Serialize("Flags", flags, TitleFlags.PlotAreaOnly);
				iSerializer.Serialize("Indentation", ref indentation, TITLE_INDENTATION);
				iSerializer.Serialize("Separation", ref separation, TITLE_SEPARATION);
			}
			// The text is handled when either the Text or the TitlesText bit is requested.
			if ((contents & (FileContents.Text | FileContents.TitlesText)) != 0)
				iSerializer.Serialize("Text", ref titleString);
			if ((contents & FileContents.ColorsAndStyles) != 0)
			{
				textColor.Serialize("TextColor", iSerializer);
				background.Serialize("BackColor", iSerializer);
			}
			if ((contents & FileContents.Fonts) != 0)
				font.Serialize("Font", iSerializer);
		}

		void DravoTec.WinForms.Internal.IRequiresIndex.SetIndex(int value)
		{
			this.index = value;
		}

		HitType IHitTestElement.HitType { get { return HitType.Title; } }
		object IHitTestElement.ContextData { get { return null; } }

		int IUIObject.GetCommandMenu()
		{
			if (rootAmbient != null)
			{
				// In-place editing uses a plain TextBox, so the edit command is disabled for
				// rich-text titles.
				rootAmbient.GetCommand(CommandId.EditTitle).Enabled = !RichText;
				return TITLE_MENU;
			}
			return -1;
		}

		void IUIObject.OnCommandEvent(object sender, CommandsEventArgs e, ref bool execute)
		{
			switch ((CommandId)e.nID)
			{
			case CommandId.TextColor:
				Color TextColorColor = this.TextColor;
				// The palette color replaces RGB but keeps the current alpha of the text color.
				TextColor = ChartHelpers.FromArgbClamped((int)TextColorColor.A, rootAmbient.GetPaletteColor(e.nID2));
				break;

			case CommandId.EditTitle:
				// Execution is cleared before StartEditing opens the in-place editor.
				execute = false;
				StartEditing();
				break;

			case CommandId.Font:
				Font = ChartHelpers.ChooseFont(Font, ref execute);
				break;

			default:
				// Unhandled commands set bContinue so they can be handled elsewhere.
				e.bContinue = true;
				break;
			}
		}

		string IUIObject.GetString(UIString what)
		{
			switch (what)
			{
			case UIString.SectionGuid:
				// Rich text is stripped to plain text, so callers get readable content.
				return RichText ? DrawText.RichTextToPlainText(titleString) : titleString;

			case UIString.Identifier:
				// For example, an unowned title with index 3 yields "T,3". An owned title yields
				// "t,0," followed by the owner's identifier.
				return uiObject == null
					? System.String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0},{1}", 'T', this.index)
					: System.String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0},0,{1}", 't', uiObject.GetString(UIString.Identifier));
			}
			return null;
		}

		object IUIObject.GetValue(UIValue valueId)
		{
			switch (valueId)
			{
			case UIValue.Link:
				return link;

			case UIValue.Color:
			case UIValue.ColorTo:
				return this.TextColor;
			}
			return null;
		}

		bool IUIObject.MouseTrack(int x, int y)
		{
			return false;
		}

		/// <summary>
		/// Neither key commits directly; moving focus away leaves the commit to HandleLostFocus.
		/// Escape first restores the box to the current Text, so the value written back is
		/// unchanged.
		/// </summary>
		void HandleKeyDown(object sender,System.Windows.Forms.KeyEventArgs e)
		{
			Control c=(Control)sender;
			switch (e.KeyCode)
			{
				case Keys.Escape:
					c.Text=this.Text;
					rootAmbient.SetFocus();
					break;

				case Keys.Return:
					rootAmbient.SetFocus();
					break;
			}
		}

		/// <summary>
		/// An empty box is stored as a null title. editMode may already be true from the
		/// placeholder set in StartEditing, so AfterUserChange also fires when the placeholder is
		/// accepted unchanged.
		/// </summary>
		void HandleLostFocus(object sender,System.EventArgs e)
		{
			System.Windows.Forms.TextBox textBox=(System.Windows.Forms.TextBox)sender;
			string newTitle=textBox.Text;
			if (!editMode && newTitle != this.Text)
				editMode = true;
			string newTitleObject;
			if (newTitle.Length==0) 
			{
				newTitleObject=null;
			}
			else
			{
				newTitleObject=newTitle;
			}
			this.Text=newTitleObject;
			try
			{
				// Handlers are detached before focus moves, so a second LostFocus cannot re-enter
				// this method for the same box.
				textBox.LostFocus-=lostFocus;
				textBox.KeyDown-=keyDown;
			} catch (System.Security.SecurityException) {}
			rootAmbient.SetFocus();
			try
			{
				textBox.Hide();
				textBox.Parent.Controls.Remove(textBox);
			} catch (System.Security.SecurityException) {}
			if (editMode)
			{
				rootAmbient.AfterUserChange();
				editMode = false;
			}
		}

		/// <summary>
		/// Needs a root ambient whose Window is a Control.
		/// </summary>
		internal void StartEditing()
		{
			if (this.rootAmbient == null)
				return;
			Control ctrl = (Control)((IContainerX)rootAmbient).Window;
			// An empty title gets a placeholder string. ctrl.Update lets any pending paint run, so
			// titleRect can reflect the placeholder before the box is placed over it.
			if (string.IsNullOrEmpty(this.titleString)) 
			{
				this.Text = rootAmbient.GetStringFromTable("Title");
				editMode = true;
				ctrl.Update();
			}
			InplaceEdit(ctrl);
		}

		/// <summary>
		/// Places a TextBox over the last painted titleRect. Vertical titles get a horizontal box
		/// with swapped size.
		/// </summary>
		private void InplaceEdit(Control ctrl)
		{
			bool vbox = IsVertical;
	
			System.Windows.Forms.TextBox textBox=new System.Windows.Forms.TextBox();
			textBox.Text=titleString;
			textBox.BorderStyle=System.Windows.Forms.BorderStyle.FixedSingle;
			textBox.ForeColor = this.TextColor;
			Color bc = this.BackColor;
			// Far alignment is mimicked with right-to-left text in the box.
			switch (this.alignment)
			{
				case System.Drawing.StringAlignment.Far:
					textBox.RightToLeft = RightToLeft.Yes;
					break;

				default:
					textBox.RightToLeft = RightToLeft.Inherit;
					break;
			}
			try
			{
				// A TextBox cannot show a translucent back color. A non-opaque title background is
				// replaced by the chart's background element color.
				textBox.BackColor = (bc.A == 255) ? bc : ((IAmbientDisplay)ambientDisplay).GetElementColor(ElementColor.Background);
			} catch (System.Security.SecurityException) {}
			if (vbox)
			{
				// For example, a left-docked titleRect of (0,10,20,200) gives a box at x 0, top
				// 110, size 200x20.
				textBox.Left = (dock == DockArea.Left) ? titleRect.X : titleRect.Right - titleRect.Height;
				textBox.Top = (titleRect.Y + titleRect.Bottom) / 2;
				textBox.Size = new Size(titleRect.Height, titleRect.Width);
			}
			else
			{
				textBox.Left = titleRect.X;
				textBox.Top = titleRect.Y;
				textBox.Size = new Size(titleRect.Width, titleRect.Height);
			}
			textBox.Font=this.Font;
			textBox.Parent=ctrl;
			textBox.Show();
			// The delegates are kept in fields so HandleLostFocus can remove the exact instances
			// it added.
			lostFocus = new System.EventHandler(this.HandleLostFocus);
			keyDown = new KeyEventHandler(this.HandleKeyDown);
	
			try
			{
				textBox.Focus();
				textBox.SelectAll();
				textBox.LostFocus+=lostFocus;
				textBox.KeyDown+=keyDown;
			} catch (System.Security.SecurityException) {}
		}

		protected void UpdateMargin()
		{
			// Only the bit for the current dock side is passed, so the host re-lays out just that
			// margin.
			if (ambientDisplay != null)
				ambientDisplay.UpdateMargin(ToRepaintFlags(dock));
		}

		protected void Repaint()
		{
			if (ambientDisplay != null)
				((IAmbientDisplay)ambientDisplay).Repaint();
		}

		internal TitleFlags Flags
		{
			get { return flags; }
			set { flags = value; }
		}

		internal StringAlignment LineAlignmentDefault
		{
			get { return lineAlignmentDef; }
			set { lineAlignmentDef = value; }
		}

		internal StringAlignment AlignmentDefault
		{
			get { return alignmentDef; }
			set { alignmentDef = value; }
		}

		/// <summary>
		/// Defaults to the current dock, so Serialize treats the present value as the default
		/// unless a subclass overrides this.
		/// </summary>
		protected virtual DockArea DefaultDock { get { return dock; } }

		private bool IsVertical { get { return ChartHelpers.IsVertical(dock); } }

		internal DockArea Dock
		{
			get { return dock; }
			set
			{
				// A locked title silently ignores dock changes. Note that this setter never calls
				// UpdateMargin.
				if ((flags & TitleFlags.Locked) != 0)
					return;
				dock = value;
			}
		}

		public override string ToString()
		{
			return (!string.IsNullOrEmpty(titleString)) ? titleString : "<empty>";
		}

		// properties

		[EldevexDescriptionAttribute("Title.TextColor")]
		[NotifyParentProperty(true)]
		public Color TextColor
		{
			get { return textColor.Get(ambientDisplay); }
			set
			{
				textColor.Set(value);
				Repaint();
			}
		}
		[DefaultValue(null)]
		[EldevexDescriptionAttribute("Title.Text")]
		[NotifyParentProperty(true)]
		public string Text
		{
			get	{ return titleString; }
			set
			{
				titleString = value;
				UpdateMargin();
			}
		}
		[EldevexDescriptionAttribute("Title.BackColor")]
		[NotifyParentProperty(true)]
		public Color BackColor
		{
			get	{ return background.Get(ambientDisplay); }
			set
			{
				background.Set(value);
				Repaint();
			}
		}
		[EldevexDescriptionAttribute("Title.Alignment")]
		[NotifyParentProperty(true)]
		public StringAlignment Alignment
		{
			get	{ return alignment; }
			set
			{
				alignment=value;
				Repaint();
			}
		}
		[EldevexDescriptionAttribute("Title.LineAlignment")]
		[NotifyParentProperty(true)]
		public StringAlignment LineAlignment
		{
			get	{ return lineAlignment; }
			set
			{
				lineAlignment=value;
				Repaint();
			}
		}
		[EldevexDescriptionAttribute("Title.Font")]
		[NotifyParentProperty(true)]
		public System.Drawing.Font Font
		{
			get	{ return font.Get(ambientDisplay); }
			set
			{
				font.Set(value);
				UpdateMargin();
			}
		}
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public Link Link
		{
			get
			{
				if (link == null)
					link = new Link(this, (ILinkHost)rootAmbient, false);
				return link;
			}
		}
		[DefaultValue(TITLE_SEPARATION)]
		[EldevexDescriptionAttribute("Title.Separation")]
		[NotifyParentProperty(true)]
		public int Separation
		{
			get	{ return separation; }
			set
			{
				separation = value;
				UpdateMargin();
			}
		}
		[DefaultValue(TITLE_INDENTATION)]
		[EldevexDescriptionAttribute("Title.Indentation")]
		[NotifyParentProperty(true)]
		public int Indentation
		{
			get
			{
				return indentation;
			}
			set
			{
				indentation = value;
				UpdateMargin();
			}
		}
		[DefaultValue(false)]
		[EldevexDescriptionAttribute("Title.RichText")]
		[NotifyParentProperty(true)]
		public bool RichText
		{
			// RichText is stored as a bit in flags, so it is persisted through the flag
			// serialization above.
			get { return (Flags & TitleFlags.RichText) != 0; }
			set
			{
				if (value)
					Flags |= TitleFlags.RichText;
				else
					Flags &= ~TitleFlags.RichText;
				Repaint();
			}
		}

		/// <summary>
		/// These methods follow the designer ShouldSerialize convention. Colors and font are
		/// persisted only when set explicitly rather than inherited from the ambient, and
		/// alignments only when they differ from their defaults.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeTextColor() { return !textColor.IsFromAmbient; }

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeBackColor() { return !background.IsFromAmbient; }

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeFont() { return !font.IsFromAmbient; }

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeAlignment() { return alignment != alignmentDef; }

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeLineAlignment() { return lineAlignment != lineAlignmentDef; }

		internal IUIObject Owner
		{
			get { return uiObject; }
			set { uiObject = value; }
		}

		/// <summary>
		/// rects, when given, holds one rectangle per dock side, indexed by the dock value. Index 4
		/// is also read below. When doIt is false, titles flagged Free are skipped as well as
		/// hidden ones.
		/// </summary>
		internal void DrawTitle(GalleryPaintMark paint, System.Drawing.Rectangle[] rects, ref System.Drawing.Rectangle r, bool doIt, HighlightState highlight)
		{
			TitleFlags skipFlags = doIt ? TitleFlags.Hidden : (TitleFlags.Hidden | TitleFlags.Free);
			IGraphicsEx gx = paint.m_gx;
			if ((this.flags & skipFlags) != 0)
				return;
			Size textSize = MeasureText(gx, true);
			int dockIndex = (int)dock;
			bool vbox = IsVertical;
			Rectangle tr;
			// The title takes a strip from the docked side and shrinks that side's rectangle so
			// later items stack inward. For example, a Top rect of (0,0,400,300) with text height
			// 20 gives a title of (0,0,400,20) and leaves (0,20,400,280).
			if (r.IsEmpty && (rects != null))
			{
				tr = rects[dockIndex];
				switch (dock)
				{
					case DockArea.Left: case DockArea.Right:
						rects[dockIndex].X += textSize.Width;
						rects[dockIndex].Width -= textSize.Width;
						tr.Width = textSize.Width;
						break;
					case DockArea.Top: case DockArea.Bottom:
						rects[dockIndex].Y += textSize.Height;
						rects[dockIndex].Height -= textSize.Height;
						tr.Height = textSize.Height;
						break;
				}
				// Without PlotAreaOnly, the title's extent along its edge comes from rects[4]
				// instead of the docked rectangle.
				if ((this.flags & TitleFlags.PlotAreaOnly) == 0)
				{
					if (vbox)
					{
						tr.Y = rects[4].Top;
						tr.Height = rects[4].Height;
					}
					else
					{
						tr.X = rects[4].Left;
						tr.Width = rects[4].Width;
					}
				}
			}
			else if (vbox)
				tr = new Rectangle((r.Left + r.Right - textSize.Width) / 2, r.Y, textSize.Width, r.Height);
			else
				tr = new Rectangle(r.X, (r.Top + r.Bottom - textSize.Height) / 2, r.Width, textSize.Height);

			gx.CurrentObject = this;
			// In hit-detection passes only the area is filled with the detection brush. No text is
			// drawn and titleRect is not updated.
			if (paint.m_bDetecting)
			{
				paint.m_gx.FillRectangle(paint.m_brushFill, tr);
			}
			else
			{
				Color fgColor = this.TextColor;
				Color bgColor = this.BackColor;
				if (highlight == HighlightState.Dimmed)
				{
					bgColor = paint.DimmedColor(bgColor);
					fgColor = paint.DimmedColor(fgColor);
				}
				if (paint.IsStyle(ChartStyles.Monochrome))
				{
					// In monochrome mode a filled background becomes black with white text, and a
					// transparent one keeps black text.
					if (bgColor != Color.Transparent)
					{
						bgColor = Color.Black;
						fgColor = Color.White;
					}
					else
						fgColor = Color.Black;
				}
				if (bgColor != Color.Transparent)
				{
					Brush brush = new SolidBrush(bgColor);
					gx.FillRectangle(brush, tr);
					brush.Dispose();
				}
				// The painted rectangle is remembered so InplaceEdit can position its TextBox.
				titleRect = tr;
				Draw(paint, tr, vbox, fgColor);
			}
			gx.CurrentObject = null;
		}

		private void Draw(GalleryPaintMark paint, Rectangle r, bool vbox, Color fgColor)
		{
			int sep;
			int angle;
			if (string.IsNullOrEmpty(titleString))
				return;
			// Indentation is converted to physical units, preferring the paint's scale info over
			// the ambient display.
			sep = indentation;
			if (paint.m_scaleInfo != null)
				sep = paint.m_scaleInfo.LogicalToPhysical(sep);
			else if (ambientDisplay != null)
				sep = ((IAmbientDisplay)ambientDisplay).LogicalToPhysical(sep);

			// Indentation is taken from the aligned side. Near shifts and shrinks, Far only
			// shrinks, and Center leaves r unchanged.
			if (vbox)
			{
				switch (alignment)
				{
					case StringAlignment.Near:
						r.Y += sep;
						r.Height -= sep;
						break;

					case StringAlignment.Far:
						r.Height -= sep;
						break;
				}
			}
			else
			{
				switch (alignment)
				{
					case StringAlignment.Near:
						r.X += sep;
						r.Width -= sep;
						break;

					case StringAlignment.Far:
						r.Width -= sep;
						break;
				}
			}

			// Vertical titles have their rectangle swapped before the rotation angle is chosen, so
			// DrawText gets it in the text's own orientation.
			if (vbox)
				ChartHelpers.SwapDimensions(ref r);

			switch (dock)
			{
				case DockArea.Left:
					angle = 900;
					break;
				case DockArea.Right:
					angle = 2700;
					break;
				default:
					angle = 0;
					break;
			}
			DrawTextStyles rstyle = RichText ? (DrawTextStyles.RichText | DrawTextStyles.AlignToPixels) : DrawTextStyles.AlignToPixels;
			DravoTec.WinForms.Internal.DrawText dt = new DravoTec.WinForms.Internal.DrawText(fgColor, alignment, lineAlignment, rstyle, angle, true);
			dt.DrawString(paint.m_gx, Font, titleString, ref r);
			dt.Dispose();
		}

		/// <summary>
		/// Adds indentation to width and separation to height when a display is available. For
		/// example, text of 80x15 with separation 2 gives 80x17. With add set on a left-docked
		/// title this becomes 17x80.
		/// </summary>
		private Size MeasureText(IGraphicsEx gx, bool add)
		{
			if (string.IsNullOrEmpty(this.titleString))
				return Size.Empty;
			SizeF sizeF = gx.MeasureString(titleString, Font);
			Size sz = sizeF.ToSize();
			if (ambientDisplay != null)
			{
				sz.Width += ((IAmbientDisplay)ambientDisplay).LogicalToPhysical(this.indentation);
				sz.Height += ((IAmbientDisplay)ambientDisplay).LogicalToPhysical(this.separation);
			}
			if (add && IsVertical)
				ChartHelpers.SwapDimensions(ref sz);
			return sz;
		}

		internal int GetTextHeight(IGraphicsEx gx)
		{
			// The unswapped height is the thickness of the margin the title needs.
			return MeasureText(gx, false).Height;
		}

		/// <summary>
		/// Acts only when rflags includes this title's side and the title is neither hidden nor
		/// free. width grows to the widest title text, and the text height is reserved from rect on
		/// that side.
		/// </summary>
		internal void ArrangeTitle(IGraphicsEx graphicsEx, DravoTec.WinForms.Internal.RepaintFlags rflags, ref Rectangle rect, ref int width)
		{
			if ((rflags & ToRepaintFlags(dock)) != 0
				&& (this.flags & (TitleFlags.Hidden | TitleFlags.Free)) == 0)
			{
				Size sz = MeasureText(graphicsEx, false);
				width = Math.Max(width, sz.Width);
				ChartHelpers.ReserveMargin(ref rect, (rflags & ToRepaintFlags(dock)), sz.Height);
			}
		}

		internal static DravoTec.WinForms.Internal.RepaintFlags ToRepaintFlags(DockArea dock)
		{
			// Each dock side maps to one bit. For example, a dock value of 2 gives 1<<2 = 4.
			return (DravoTec.WinForms.Internal.RepaintFlags)(1 << (int)(dock));
		}

		private TitleFlags flags;
		private StringAlignment lineAlignmentDef;
		private StringAlignment alignmentDef;

		private IAmbient rootAmbient;
		private IFrameAmbient ambientDisplay;
		private IUIObject uiObject;
		private string titleString;
		private AmbientColor textColor;
		private AmbientColor background;
		private DockArea dock;
		private StringAlignment alignment;
		private StringAlignment lineAlignment;
		private DravoTec.WinForms.Internal.AmbientFont font;

		private int separation;
		private int indentation;
		private Link link;
		/// <summary>
		/// Last painted title area, used as the anchor for in-place editing.
		/// </summary>
		private Rectangle titleRect = new Rectangle(0, 0, 0, 0);
		private const int TITLE_SEPARATION = 2;
		private const int TITLE_INDENTATION = 0;
		private const int TITLE_MENU = 36;

		/// <summary>
		/// Position assigned through SetIndex, used in the identifier string when there is no
		/// owner.
		/// </summary>
		private int index = -1;
		private EventHandler lostFocus;
		private KeyEventHandler keyDown;
		/// <summary>
		/// True while a placeholder was inserted or the text changed, so HandleLostFocus knows to
		/// report a user change.
		/// </summary>
		private bool editMode = false;
	}
}
