/*
 * Paints command items (toolbar buttons, menu and list entries, combo parts and separators) with
 * an XP-like look, using either system colours or the professional colour table. Theme colours,
 * brushes and the border pen are loaded by SyncSystem and are also loaded lazily by the paint
 * methods the first time a highlighted or checked item is drawn. OnMeasureItem and OnDrawItem size
 * and draw menu items; OnDrawItem sends each item through Paint with the static menuPaint. Paint
 * fills the background, draws the highlight edge, then the owner-drawn content, image or check
 * glyph, then the label. Item images come from one horizontal strip set by SetImage, and the
 * attributes for each image variant are cached.
 */
namespace DravoTec.WinForms.Internal
{
	using System.Windows.Forms;
	using System.Drawing;
	using System.Drawing.Imaging;
	using ImageAttributes = SysaVo.WebForms.Internal.ImageAttributes;
	using System.Drawing.Drawing2D;
	using System.Drawing.Text;

	public sealed partial class PaintXP : ICommandPaint, IUIPaint
	{
		private const int SelectorWidth = 11;
		private const int ImageGap1 = 2;
		private const int ArrowWidth = 4;
		private const int MenuHeight = 22;

		private readonly int imageGap1;
		private readonly int arrowWidth;
		/// <summary>
		/// One cached attribute set per ImageVariant value, created on first use by DrawItemImage
		/// and released by DisposeGDI.
		/// </summary>
		private readonly ImageAttributes[] attrsImage;
		private readonly ThemeKind m_flatStyle;
		private int menuWidth;
		private int menuHeight;
		/// <summary>
		/// Width of the image column in lists, two pixels wider than menuWidth; label offsets and
		/// the start of the separator fill are measured from it.
		/// </summary>
		private int menuWidthSel;
		private int imgWidth;
		private int imgHeight;
		/// <summary>
		/// Colour-keyed copy of the image strip, used for the second pass of a translucent image;
		/// SetImage and Dispose discard it.
		/// </summary>
		private Bitmap m_resizedImage;
		private Image m_img;
		internal Bitmap CheckImage;
		private Font m_font;
		private CommandPaintStyle m_style;
		private Brush brushBackHilited;
		private Brush brushBackPushed;
		private Brush brushBack;
		private Color colorFace;
		private Color colorHilite1;
		private Color colorHilite2;
		private Color colorHilite3;
		private Color colorPushed1;
		private Color colorPushed2;
		private Color colorPushed3;
		private Color colorBar1;
		private Color colorBar2;
		private Color colorBar3;
		private Color colorNormal;
		private Pen penBorder;
		private bool systemSynced;
		private static StringFormat formatCenter;
		private static StringFormat formatVertical;
		private static StringFormat formatMenu;
		private static CommandPaint menuPaint;
		/// <summary>
		/// Width of the menu check mark, taken in SyncSystem when called with menu set;
		/// OnMeasureItem subtracts it from non-text item widths.
		/// </summary>
		private static int textOffset;
		internal static ICommandUI UiProvider;

		public PaintXP()
		{
			// Each logical size is converted to screen pixels once, so later layout works in
			// device pixels.
			imageGap1 = ScaleInfoBase.LogicalToScreen(ImageGap1);
			arrowWidth = ScaleInfoBase.LogicalToScreen(ArrowWidth);
			menuWidth = menuHeight = ScaleInfoBase.LogicalToScreen(MenuHeight);
			menuWidthSel = menuWidth + 2;
			// Only ImageVariant values 0 to 2 have slots here.
			attrsImage = new ImageAttributes [3];	// maximum size
			m_style = CommandPaintStyle.Modern;
			m_flatStyle = ThemeKind.System;
		}


		/// <summary>
		/// Releases the cached image copy, the lazily loaded check bitmap, then the brushes, pen
		/// and image attributes.
		/// </summary>
		public void					Dispose()
		{
			DisposeImage();
			if (CheckImage != null)
			{
				CheckImage.Dispose();
				CheckImage = null;
			}
			DisposeGDI();
		}


		private void				DisposeImage()
		{
			if (m_resizedImage != null)
			{
				m_resizedImage.Dispose();
				this.m_resizedImage = null;
			}
		}


		/// <summary>
		/// Frees the theme brushes and pen. It also empties the image attribute cache, so the
		/// variants are rebuilt on their next use.
		/// </summary>
		private void				DisposeGDI()
		{
			if (brushBack != null)
				brushBack.Dispose();
			if (brushBackPushed != null)
				brushBackPushed.Dispose();
			if (brushBackHilited != null)
				brushBackHilited.Dispose();
			if (penBorder != null)
				penBorder.Dispose();
			for (int i=0; i<3; i++)
			{
				if (attrsImage[i] != null)
				{
					attrsImage[i].Dispose();
					attrsImage[i] = null;
				}
			}
		}


		/// <summary>
		/// A null font makes SyncSystem and OnMeasureItem fall back to the menu font of UiProvider.
		/// </summary>
		Font				ICommandPaint.Font
		{
			get 
			{
				return m_font;
			}
			set 
			{
				m_font = value;
			}
		}
		CommandPaintStyle	ICommandPaint.Style 
		{
			get 
			{
				return m_style;
			}
			set 
			{
				m_style = value;
			}
		}

		/// <summary>
		/// Draws the image at a strip index inside r, with a highlight edge for highlighted or
		/// checked states. An index of -1 draws only the background or edge.
		/// </summary>
		void IUIPaint.PaintImage(IGraphicsEx gx, int index, HiliteFlags hiliteFlags, CommandStates cmdState, ref Rectangle r, ref CommandPaint paint)
		{
			bool fHilited = (hiliteFlags & HiliteFlags.On) != 0;
			bool fPushed = (hiliteFlags & HiliteFlags.Pushed) != 0;
			bool fChecked = (cmdState & CommandStates.Checked) != 0;
			bool fDisabled = (cmdState & CommandStates.Disabled) != 0;

			if (fHilited || fChecked)
			{
				// Colours and the border pen load lazily here, because DrawEdge needs them.
				if (!systemSynced)
					SyncSystem(false, CommandStyles.None);
				DrawEdge(gx, r.X, r.Y, r.Width, r.Height, fHilited, fPushed, false);
			}
			else if ((hiliteFlags & HiliteFlags.Off) != 0)
			{
				// Grows the rectangle by one pixel for the background fill and then shrinks it
				// back, so the caller's ref rectangle comes back unchanged.
				r.Width++;
				r.Height++;
				paint.DrawBackground(gx, r);
				r.Width--;
				r.Height--;
			}

			if (index == -1)
				return;

			// A negative imageGap in the paint data means the default scaled gap.
			int gap = paint.imageGap;
			if (gap < 0)
				gap = imageGap1;
			Rectangle rImg = new Rectangle(
				r.X + gap + 1,
				r.Y + gap + 1,
				imgWidth, imgHeight);
			// Images sit side by side in one strip. For example, index 3 with 16-pixel-wide images
			// starts at x = 48 in the source.
			int imgOfs = index * imgWidth;

			DrawItemImage(gx, ref rImg, imgOfs, fDisabled ? ImageVariant.Grayscale : ImageVariant.Normal);

			if ((cmdState & CommandStates.Selector) != 0)
				DrawSelector(gx, r.X, r.Y, r.Width, r.Height, fHilited, fDisabled);
		}


		/// <summary>
		/// A negative gap selects the default gap, which is already in screen pixels. Any other gap
		/// is treated as logical and scaled first.
		/// </summary>
		Size				IUIPaint.CalcSize(int gap)
		{
			int n;
			if (gap < 0)
				n = imageGap1;
			else
				n = ScaleInfoBase.LogicalToScreen(gap);
			return CalcSize(n);
		}


		/// <summary>
		/// Adds the gap on both sides plus a one-pixel border on each side. For example, a 16×16
		/// image with gap 2 at 100% scaling gives 22×22.
		/// </summary>
		private Size				CalcSize(int gap)
		{
			return new Size(
				ScaleInfoBase.LogicalToScreen(imgWidth) + 2 * gap + 2,
				ScaleInfoBase.LogicalToScreen(imgHeight) + 2 * gap + 2);
		}


		/// <summary>
		/// Loads the brushes, pens and colours from the system (classic) or the professional
		/// (system theme) colour table. With menu, the shared menu paint is filled too, for items
		/// of the given style; the menu's owner-drawn items are offset by the check mark width.
		/// </summary>
		public void					SyncSystem(bool menu, CommandStyles cmdStyle)
		{
			// Old GDI objects are released first so repeated calls do not leak them. This also
			// empties the image attribute cache.
			DisposeGDI();
			colorFace = SystemColors.Control;
			if (m_flatStyle == ThemeKind.Classic)
			{
				// In the classic branch, highlight tints are made by blending the highlight colour
				// toward white. A larger alpha keeps more of the original colour.
				colorNormal = LightenColor(SystemColors.Highlight, 64);
				colorHilite1 = LightenColor(SystemColors.Highlight, 76);
				colorPushed1 = LightenColor(SystemColors.Highlight, 128);
				// The empty middle and end colours make DrawEdge use solid fills instead of
				// gradients.
				colorHilite2 = colorHilite3 = colorPushed2 = colorPushed3 = Color.Empty;
				colorBar1 = colorBar2 = colorBar3 = colorFace;
				penBorder = new Pen(SystemColors.Highlight);
			}
			else
			{
				colorNormal = ProfessionalColors.ButtonCheckedHighlight;
				colorHilite1 = ProfessionalColors.ButtonSelectedGradientBegin;
				colorHilite2 = ProfessionalColors.ButtonSelectedGradientMiddle;
				colorHilite3 = ProfessionalColors.ButtonSelectedGradientEnd;
				colorPushed1 = ProfessionalColors.ButtonPressedGradientBegin;
				colorPushed2 = ProfessionalColors.ButtonPressedGradientMiddle;
				colorPushed3 = ProfessionalColors.ButtonPressedGradientEnd;
				colorBar1 = ProfessionalColors.ToolStripGradientBegin;
				colorBar2 = ProfessionalColors.ToolStripGradientMiddle;
				colorBar3 = ProfessionalColors.ToolStripGradientEnd;
				penBorder = new Pen(ProfessionalColors.ButtonSelectedBorder);
			}
			brushBack = new SolidBrush(colorNormal);
			brushBackHilited = new SolidBrush(colorHilite1);
			brushBackPushed = new SolidBrush(colorPushed1);
			// PaintImage checks this flag before drawing an edge.
			systemSynced = true;

			if (menu)
			{
				menuPaint.Dispose();
				menuPaint = new CommandPaint();
				menuPaint.brushBack = new SolidBrush(m_flatStyle == ThemeKind.Classic ? SystemColors.Menu : ProfessionalColors.ToolStripDropDownBackground);
				menuPaint.brushText = SystemBrushes.MenuText;
				menuPaint.brushTextDisabled = new SolidBrush(SystemColors.GrayText);
				menuPaint.fontText = m_font != null ? m_font : UiProvider.MenuFont;
				menuPaint.xGapText = ListGapText;
				menuPaint.cmdStyle = cmdStyle;
				menuPaint.imageGap = -1;
				// Menu items measured later in OnMeasureItem are narrowed by this check-mark
				// width.
				textOffset = UiProvider.MenuCheckSize.Width;
			}
		}


		/// <summary>
		/// Must be called before painting images. imgWidth is the width of one cell in the strip,
		/// and the menu cell sizes are recomputed from the image size plus the default gap.
		/// </summary>
		public void					SetImage(Image img, int wImg, int hImg)
		{
			m_img = img;
			imgWidth = wImg;
			imgHeight = hImg;
			Size s = CalcSize(imageGap1);
			menuWidth = s.Width;
			menuHeight = s.Height;
			menuWidthSel = menuWidth + 2;
			DisposeImage();		// to update cached image
		}


		/// <summary>
		/// Draws the arrow glyph in a SelectorWidth-wide column at the right edge. When
		/// highlighted, a border line separates that column from the rest of the item.
		/// </summary>
		private void				DrawSelector(IGraphicsEx gx, int x0, int y0, int w, int h, bool fHilited, bool fDisabled)
		{
			int x = x0 + w - SelectorWidth;
			DrawCheck(gx, CheckGlyph.Arrow, x, y0, SelectorWidth, h, fDisabled);
			if (fHilited)
				gx.DrawLine(penBorder, x, y0, x, y0 + h);
		}


		/// <summary>
		/// The second, lighter line is offset one pixel right and down, and is drawn only under the
		/// System theme kind.
		/// </summary>
		private void				DrawItemSeparator(IGraphicsEx gx, int x1, int y1, int x2, int y2, ref CommandPaint cmdPaint)
		{
			gx.DrawLine(cmdPaint.penSeparatorDark, x1, y1, x2, y2);
			if (m_flatStyle == ThemeKind.System)
			{
				x1++;
				x2++;
				y1++;
				y2++;
				gx.DrawLine(cmdPaint.penSeparatorLight, x1, y1, x2, y2);
			}
		}

		/// <summary>
		/// Draws one item into r in stages: the list background, a separator when cmd is null, the
		/// state edge, then owner-drawn content or an image, and finally the label. cmdPaint is
		/// passed by ref so separator pens created here are kept in the caller's paint data.
		/// </summary>
		public void		Paint(
			ICommandCollection cmds,
			IGraphicsEx gx, 
			ref Rectangle r, 
			CommandPaintFlags flags,
			ICommand cmd, 
			HiliteFlags hiliteFlags, 
			ref CommandPaint cmdPaint,
			int nCmd,
			int nExtra,
			string getImageMethod)
		{
			int x0 = r.X, y0 = r.Y, wIn = r.Width, hIn = r.Height;

			bool fList = (flags & CommandPaintFlags.List) != 0;
			bool fCombo = (flags & CommandPaintFlags.Combo) != 0;
			bool fComboEdit = (flags & CommandPaintFlags.ComboEdit) != 0;

			if (fList)
			{
				// In lists the background covers only the image column unless MenuFixes is set.
				// With MenuFixes the area is shifted 4 pixels left and spans the whole width plus
				// one pixel.
				int wFull = menuWidthSel;
				if ((flags & CommandPaintFlags.MenuFixes) != 0)
				{
					x0 -= 4;
					wIn += 4;
					wFull = wIn + 1;
				}

				// background
				Brush brushBackground;
				bool fGrad = false;
				if ((flags & CommandPaintFlags.MenuBar) != 0)
				{
					if (m_flatStyle == ThemeKind.Classic)
						brushBackground = SystemBrushes.Control;
					else
					{
						fGrad = true;
						// The gradient brush is built for this rectangle only, so it is disposed
						// right after the fill.
						brushBackground = GradBrush(false, x0, y0, wFull, hIn, colorBar1, colorBar2, colorBar3);
					}
				}
				else
				{
					brushBackground = cmdPaint.brushBack;
				}
				gx.FillRectangle(brushBackground, x0, y0, wFull, hIn);
				if (fGrad)
				{
					brushBackground.Dispose();
				}
			}

			if (cmd == null)
			{
				// Separator

				if (cmdPaint.penSeparatorDark == null)
				{
					// Separator pens are created once and stored in cmdPaint. The classic branch
					// creates no light pen, and DrawItemSeparator uses the light pen only under
					// the System theme kind.
					if (m_flatStyle == ThemeKind.Classic)
					{
						cmdPaint.penSeparatorDark = new Pen(SystemColors.ControlDark);
					}
					else
					{
						cmdPaint.penSeparatorDark = new Pen(ProfessionalColors.SeparatorDark);
						cmdPaint.penSeparatorLight = new Pen(ProfessionalColors.SeparatorLight);
					}
				}

				if (fList)
				{
					// In a list, the area right of the image column is refilled. With text layout,
					// a dark line starts at the text gap.
					int x = x0 + menuWidthSel;
					gx.FillRectangle(cmdPaint.brushBack, new Rectangle(x, y0, wIn - x + 1, hIn + 1));
					if ((flags & CommandPaintFlags.Text) != 0)
						gx.DrawLine(cmdPaint.penSeparatorDark, x0 + cmdPaint.xGapText, y0, r.Right, y0);
				}
				else if ((flags & CommandPaintFlags.Horz) != 0)
				{
					// Horizontal bars get a vertical line centred in a SeparatorGap-wide slot.
					// Other bars get a horizontal line across menuWidth.
					int x = x0 + arrowWidth / 2;
					DrawItemSeparator(gx, x, y0 + 3, x, y0 + menuHeight - 5, ref cmdPaint);
				}
				else
				{
					int y = y0 + arrowWidth / 2;
					DrawItemSeparator(gx, x0, y, x0 + menuWidth, y, ref cmdPaint);
				}
				return;
			}

			// Menu item

			if (!fCombo)
				hIn -= 2;

			// Everything below this point handles a real command.
			CommandStyles cmdStyle = cmd.Style;
			CommandStates cmdState = cmd.State;
			ISubCommandList pImageList = cmd.SubCommands;

			bool fChecked = (cmdState & CommandStates.Checked) != 0 &&
				(flags & CommandPaintFlags.NoCheck) == 0;
			bool fDisabled = (cmdState & CommandStates.Disabled) != 0 ||
				(flags & CommandPaintFlags.ForceDisabled) != 0;
			bool fHilited = (hiliteFlags & HiliteFlags.On) != 0;
			bool fPushed = (hiliteFlags & HiliteFlags.Pushed) != 0;
			bool fSelector = (cmdStyle & CommandStyles.Selector) != 0 &&
				(flags & CommandPaintFlags.NoSelector) == 0;
			// A disabled item is never shown highlighted, even while the pointer is over it.
			if (fDisabled)
				fHilited = false;

			if (fHilited || fChecked)
			{
				// Theme brushes load lazily. brushBackPushed stays null until SyncSystem runs.
				if (brushBackPushed == null)
					SyncSystem(false, CommandStyles.None);
				// A checked list item gets a square edge over the image column, whose side is the
				// smaller of width and height. When it is not highlighted, only the text area is
				// refilled with the normal background.
				if (fChecked && fList)
				{
					if (fHilited)
						DrawEdge(gx, x0, y0, wIn, hIn, true, false, fCombo);
					else
						gx.FillRectangle(cmdPaint.brushBack, x0 + menuWidthSel, y0, wIn + 1 - menuWidthSel, hIn + 1);
					DrawEdge(gx, x0, y0, System.Math.Min(wIn, hIn), hIn, fHilited, false, fCombo);
				}
				else
				{
					cmdPaint.DrawBackground(gx, r);
					DrawEdge(gx, x0, y0, wIn, hIn, fHilited, fPushed, fCombo);
				}
			}
			else if ((hiliteFlags & HiliteFlags.Off) != 0)
			{
				// The background is one pixel wider than r. In lists it starts after the image
				// column, so the image column keeps its own fill.
				Rectangle rBack = new Rectangle(x0, y0, r.Width + 1, r.Height);
				if (fList)
				{
					rBack.X += menuWidthSel;
					rBack.Width -= menuWidthSel;
				}
				cmdPaint.DrawBackground(gx, rBack);
			}

			bool fLabel = (flags & CommandPaintFlags.Text) != 0;

			// If either the paint style or the command style asks for text, only the label is
			// drawn. Owner drawing, the image and the selector are then skipped.
			if (((cmdPaint.cmdStyle | cmdStyle) & CommandStyles.Text) != 0)
			{
				fLabel = true;
			}
			else
			{
				bool fOwnerDraw = (cmdStyle & CommandStyles.OwnerDraw) != 0 ||
					(flags & CommandPaintFlags.ForceOwnerDraw) != 0;
				if (fOwnerDraw)
				{
					int itemID = nCmd;
					DrawItemCmdState dwState = DrawItemCmdState.Default;
					if (fHilited)
						dwState |= DrawItemCmdState.Selected;
					if ((flags & CommandPaintFlags.Toolbar) != 0)
						dwState |= DrawItemCmdState.Toolbar;
					if ((cmdStyle & CommandStyles.ChildImage) != 0)
					{
						// Child-image commands draw using the entry at the selected index of the
						// subcommand list. A virtual-list combo edit draws the selected index
						// itself unless NoListSel is set.
						itemID = pImageList[pImageList.SelectedIndex];
					}
					else
					if ((cmdStyle & CommandStyles.VirtualList) != 0 && fComboEdit)
					{
						if ((flags & CommandPaintFlags.NoListSel) == 0)
							itemID = pImageList.SelectedIndex;
						dwState |= DrawItemCmdState.ComboBoxEdit;
					}
					if (fDisabled)
						dwState |= DrawItemCmdState.Disabled;
					// The width is narrowed while the collection draws the item so its drawing
					// leaves the selector column free. It is restored straight after the call.
					if (fSelector)
						wIn -= SelectorWidth;
					cmds.OnDrawItem(gx.Graphics, cmdPaint.fontText, cmd.ID, itemID, x0, y0, wIn, hIn, dwState, nExtra);
					if (fSelector)
						wIn += SelectorWidth;
				}

				// image index
				int objOfs = cmd.ImageIndex;
				// The image index becomes a pixel offset into the strip. Combo images sit 1 pixel
				// in (edit part) or 3 pixels in, with no vertical gap; other images are inset by
				// the default gap plus the border pixel.
				if ((flags & CommandPaintFlags.NoImage) != 0)
					objOfs = -1;
				if (objOfs != -1)
				{
					objOfs *= imgWidth;
					int dx, dy;
					if (fCombo)
					{
						dx = fComboEdit ? 1 : 3;
						dy = 0;
					}
					else
					{
						dx = imageGap1 + 1;
						dy = imageGap1 + 1;
					}
					// image
					Rectangle rImg = new Rectangle(
						x0 + dx,
						y0 + dy,
						imgWidth, imgHeight);
					DrawItemImage(gx, ref rImg, objOfs, fDisabled ? ImageVariant.Grayscale : ImageVariant.Normal);
				}
				else
				{
					// Without an image, a checked list item shows the check glyph instead. A
					// command that is not owner-drawn also falls back to its label.
					if (fList && fChecked)
						DrawCheck(gx, CheckGlyph.Check, x0, y0, menuWidth, menuHeight, fDisabled);
					if ((cmdStyle & CommandStyles.OwnerDraw) == 0)
						fLabel = true;
				}

				if (fSelector)
					DrawSelector(gx, x0, y0, wIn, hIn, fHilited, fDisabled);
			}

			if (fLabel)
			{
				string s = cmd.Text;
				// Text is greyed only when the command is disabled and is not also the default
				// command.
				bool gray = (cmdState & (CommandStates.Disabled | CommandStates.Default)) == CommandStates.Disabled;
				if (fList)
				{
					if (formatMenu == null)
					{
						formatMenu = new StringFormat();
						formatMenu.LineAlignment = StringAlignment.Center;
						formatMenu.HotkeyPrefix = HotkeyPrefix.Show;
					}
					// Horizontal text offset: combo parts use fixed offsets of 20 or 21, menu bars
					// use the paint's text gap, and other lists start after the image column.
					// IndentText adds 12 pixels.
					int xOfs;
					if (fCombo)
						xOfs = fComboEdit ? 20 : 21;
					else if ((flags & CommandPaintFlags.MenuBar) != 0)
						xOfs = cmdPaint.xGapText;
					else
						xOfs = menuWidthSel;
					if ((flags & CommandPaintFlags.IndentText) != 0)
						xOfs += 12;
					// The default command is drawn in bold. The bold font is created for this call
					// only and disposed after drawing.
					bool fBold = (cmdState & CommandStates.Default) != 0;
					Font font = cmdPaint.fontText;
					if (fBold)
						font = new Font(font, FontStyle.Bold);
					gx.DrawString(s, font, gray ? cmdPaint.brushTextDisabled : cmdPaint.brushText, x0 + xOfs, y0 + r.Height / 2, formatMenu);
					if (fBold)
						font.Dispose();
				}
				else
				{
					// Both formats are created together on first use. The vertical format copies
					// the centred one and adds vertical text direction.
					if (formatCenter == null)
					{
						formatCenter = new StringFormat();
						formatCenter.LineAlignment = StringAlignment.Center;
						formatCenter.Alignment = StringAlignment.Center;
						formatCenter.HotkeyPrefix = HotkeyPrefix.Show;
						formatVertical = new StringFormat(formatCenter);
						formatVertical.FormatFlags |= StringFormatFlags.DirectionVertical;
					}
					// Horizontal bars use centred text; other bars draw the text vertically within
					// r.
					gx.DrawString(s, cmdPaint.fontText, gray ? cmdPaint.brushTextDisabled : cmdPaint.brushText, (RectangleF)r, (flags & CommandPaintFlags.Horz) != 0 ? formatCenter : formatVertical);
					if (fSelector)
						DrawSelector(gx, x0, y0, wIn, hIn, fHilited, fDisabled);
				}
			}

			RenderInteractive(cmds, gx, cmd, r, fSelector);
		}


		/// <summary>
		/// Does nothing unless the collection is interactive. The selector box is excluded from the
		/// width before rendering, and CurrentObject is reset afterwards.
		/// </summary>
		private void RenderInteractive(ICommandCollection cmds, IGraphicsEx gx, ICommand cmd, Rectangle r, bool fSelector)
		{
			if (!cmds.Interactive)
				return;
			if (fSelector)
				r.Width -= SelectorBox;
			gx.RenderToolBarCommand(cmd.ID, null, r);
			gx.FillRectangle(Brushes.Transparent, r);
			gx.CurrentObject = null;
		}


		public void OnMeasureItem(ICommandCollection cmds, MeasureItemCmdEventArgs e, CommandPaintFlags flags, ICommand cmd, int nCmd)
		{
			// Separators measure 3 logical pixels in both directions. Text items are one pixel
			// taller than a menu cell.
			e.Font = m_font != null ? m_font : UiProvider.MenuFont;
			if (cmd == null)
			{
				int n = ScaleInfoBase.LogicalToScreen(3);
				e.ItemHeight = n;
				e.ItemWidth = n;
				return;
			}
			if ((flags & CommandPaintFlags.Text) != 0)
			{
				e.ItemHeight = menuHeight + 1;
				if ((flags & CommandPaintFlags.MenuBar) != 0)
				{
					// Menu bar items start from the text gap plus 12 logical pixels. Other text
					// items start from the image column; the measured text width is then added to
					// either.
					e.ItemWidth = ListGapText;
					e.ItemWidth += ScaleInfoBase.LogicalToScreen(12);
				}
				else
				{
					e.ItemWidth = menuWidthSel;
				}
				e.ItemWidth += (int)e.Graphics.MeasureString(cmd.Text, e.Font).Width;
				return;
			}

			Size s;
			if ((cmd.Style & CommandStyles.OwnerDraw) != 0)
			{
				cmds.OnMeasureItem(e);
				s = new Size(e.ItemWidth, e.ItemHeight);
			}
			else
			{
				s = new Size(menuWidth, menuHeight);
			}
			// Non-text items are measured from the owner-drawn size or a menu cell, minus the
			// check-mark width from SyncSystem and 4 more pixels.
			e.ItemWidth = s.Width - textOffset - 4;
			e.ItemHeight = s.Height;
		}
		/// <summary>
		/// Adapts a menu draw event to Paint. Selected maps to a highlighted state and anything
		/// else to an explicit Off, so the background is repainted.
		/// </summary>
		public void		OnDrawItem(ICommandCollection cmds, DrawItemCmdEventArgs e, CommandPaintFlags flags, ICommand cmd, int nCmd)
		{
			Rectangle r0 = e.Bounds;
			HiliteFlags hiliteFlags;

			if ((e.State & DrawItemCmdState.Selected) != 0)
				hiliteFlags = HiliteFlags.On;
			else
				hiliteFlags = HiliteFlags.Off;

			// Non-combo items lose one pixel of width because Paint's fills extend one pixel past
			// the width.
			if ((flags & CommandPaintFlags.Combo) == 0)
				r0.Width--;

			// The static menu paint data is filled on first use; brushBack stays null until
			// SyncSystem has run with menu set.
			if (menuPaint.brushBack == null)
			{
				SyncSystem(true, CommandStyles.None);
			}

			using (IGraphicsEx gx = new GraphicsEx(e.Graphics, false))
			{
				this.Paint(
					cmds,
					gx,
					ref r0,
					flags,
					cmd,
					hiliteFlags,
					ref menuPaint,
					nCmd,
					0,
					null);
			}
		}

		public int				ListGapText
		{
			get 
			{
				// For example, a 24-pixel image column with 16-pixel images gives a text gap of
				// 32.
				return menuWidthSel + imgWidth / 2;
			}
		}
		public Size				SizeFull
		{
			get 
			{
				return new Size(menuWidth, menuHeight);
			}
		}
		public Size				SizeGap
		{
			get 
			{
				return new Size(imageGap1, imageGap1);
			}
		}
		public int				SeparatorGap
		{
			get 
			{
				return arrowWidth;
			}
		}
		public int				SelectorBox
		{
			get 
			{
				return 11;
			}
		}


		/// <summary>
		/// The check bitmap is a strip of 7×6 glyphs, and the glyph value picks the column. The
		/// glyph is centred in the cell, so a 22×22 cell puts it at x + 7, y + 8.
		/// </summary>
		private void				DrawCheck(IGraphicsEx gx, CheckGlyph glyph, int x, int y, int w, int h, bool fDisabled)
		{
			if (CheckImage == null)
				CheckImage = new Bitmap(typeof(Chart), "Res.Check.png");

			if (fDisabled)
			{
				// The matrix adds GrayText's red, green and blue, each scaled to 0–1, to every
				// pixel's colour channels. The attribute object is made and disposed per call.
				ImageAttributes attr = new ImageAttributes();
				ColorMatrix matrix = new ColorMatrix();
				Color color = SystemColors.GrayText;
				matrix.Matrix40 = color.R / 255f;
				matrix.Matrix41 = color.G / 255f;
				matrix.Matrix42 = color.B / 255f;
				attr.SetColorMatrix(matrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
				gx.DrawImage(
					CheckImage,
					new Rectangle(x + (w - 7) / 2, y + (h - 6) / 2, 7, 6),
					7 * (int)glyph, 0, 7, 6,
					GraphicsUnit.Pixel, attr);
				attr.Dispose();
			}
			else
			{
				gx.DrawImage(CheckImage, x + (w - 7) / 2, y + (h - 6) / 2, new Rectangle(7 * (int)glyph, 0, 7, 6));
			}
		}


		/// <summary>
		/// fHorz chooses a top-to-bottom gradient, otherwise left-to-right. A non-empty middle
		/// colour adds a three-stop blend at 0, 0.5 and 1.
		/// </summary>
		private static Brush		GradBrush(bool fHorz, int x0, int y0, int wFull, int hIn, Color colorStart, Color colorMiddle, Color colorEnd)
		{
			Rectangle rc = new Rectangle(x0, y0, wFull, hIn);
			LinearGradientBrush brush = new LinearGradientBrush(rc, colorStart, colorEnd, fHorz ? LinearGradientMode.Vertical : LinearGradientMode.Horizontal);

			if (!colorMiddle.IsEmpty)
			{
				ColorBlend interpolation = new ColorBlend(3);
				interpolation.Colors = new Color[]{colorStart, colorMiddle, colorEnd};
				interpolation.Positions = new float[]{0.0f, 0.5f, 1.0f};
				brush.InterpolationColors = interpolation;
			}
			return brush;
		}


		/// <summary>
		/// The classic branch reuses the cached brushes, and pushed only counts when the item is
		/// also highlighted. In the themed branch pushed wins over highlighted; these brushes are
		/// new, so they are disposed after the fill. Combo parts get no border.
		/// </summary>
		private void				DrawEdge(IGraphicsEx gx, int x0, int y0, int w, int h, bool fHilited, bool fPushed, bool fCombo)
		{
			Brush brush;
			bool fDispose = false;

			if (m_flatStyle == ThemeKind.Classic)
			{
				if (!fHilited)
					brush = this.brushBack;
				else if (!fPushed)
					brush = this.brushBackHilited;
				else
					brush = this.brushBackPushed;
			}
			else
			{
				Color colors0, colors1, colors2;
				if (fPushed)
				{
					colors0 = colorPushed1;
					colors1 = colorPushed2;
					colors2 = colorPushed3;
				}
				else if (fHilited)
				{
					colors0 = colorHilite1;
					colors1 = colorHilite2;
					colors2 = colorHilite3;
				}
				else
				{
					colors0 = colorNormal;
					colors1 = Color.Empty;
					colors2 = Color.Empty;
				}
				fDispose = true;
				if (!colors2.IsEmpty)
					brush = GradBrush(true, x0, y0, w, h, colors0, colors1, colors2);
				else
					brush = new SolidBrush(colors0);
			}

			gx.FillRectangle(brush, x0, y0, w, h);
			if (!fCombo)
				gx.DrawRectangle(penBorder, x0, y0, w, h);
			if (fDispose)
				brush.Dispose();
		}


		/// <summary>
		/// Renders the whole strip at image height through the given attributes into a new bitmap.
		/// The caller owns the result.
		/// </summary>
		private Bitmap			GetResizedImage(Image image, ImageAttributes attr)
		{
			int wImg = m_img.Size.Width;
			Rectangle rectX = new Rectangle(0, 0, wImg, imgHeight);

			Bitmap bitmap = new Bitmap(wImg, imgHeight);
			Graphics gc = Graphics.FromImage(bitmap);
			gc.DrawImage(image, rectX, 0, 0, wImg, imgHeight, GraphicsUnit.Pixel, attr.Attributes);
			gc.Dispose();
			return bitmap;
		}


		/// <summary>
		/// Builds a one-entry colour remap table from source colour to destination colour.
		/// </summary>
		private static void		SetColorMap(ImageAttributes attr, Color clrSource, Color clrDest)
		{
			ColorMap [] mp = new ColorMap [1];
			mp [0] = new ColorMap ();
			mp [0].OldColor = clrSource;
			mp [0].NewColor = clrDest;
			attr.SetRemapTable (mp);
		}


		/// <summary>
		/// Draws one strip cell at rImg, scaled to screen size, through the cached attributes for
		/// its variant. Translucent needs the Modern style bit and otherwise falls back to Normal.
		/// </summary>
		private void			DrawItemImage(IGraphicsEx gx, ref Rectangle rImg, int imgOfs, ImageVariant variant)
		{
			if (variant == ImageVariant.Translucent && (m_style & CommandPaintStyle.Modern) == 0)
				variant = ImageVariant.Normal;

			ImageAttributes attrs = attrsImage[(int)variant];
			if (attrs == null)
			{
				ColorMatrix colorMatrix = null;
				attrs = new ImageAttributes();

				switch (variant)
				{
					// This keeps the colours and scales alpha to 0.75.
					case ImageVariant.Translucent:
						colorMatrix = new ColorMatrix();
						colorMatrix.Matrix00 = 1f;
						colorMatrix.Matrix11 = 1f;
						colorMatrix.Matrix22 = 1f;
						colorMatrix.Matrix33 = .75f;
						colorMatrix.Matrix44 = 1f;
						break;

					// Each output channel is the luminance mix 0.3 R + 0.59 G + 0.11 B. The final
					// Matrix33 assignment halves alpha.
					case ImageVariant.Grayscale:
						colorMatrix = new ColorMatrix();
						colorMatrix.Matrix00 = .3f;	colorMatrix.Matrix01 = .3f;	colorMatrix.Matrix02 = .3f;	colorMatrix.Matrix03 = colorMatrix.Matrix04 = 0;
						colorMatrix.Matrix10 = .59f;	colorMatrix.Matrix11 = .59f;	colorMatrix.Matrix12 = .59f;	colorMatrix.Matrix13 = colorMatrix.Matrix14 = 0;
						colorMatrix.Matrix20 = .11f;	colorMatrix.Matrix21 = .11f;	colorMatrix.Matrix22 = .11f;	colorMatrix.Matrix23 = colorMatrix.Matrix24 = 0;
						colorMatrix.Matrix30 = colorMatrix.Matrix31 = colorMatrix.Matrix32 = 0;			colorMatrix.Matrix33 = 1.0f;	colorMatrix.Matrix34 = 0;
						colorMatrix.Matrix40 = colorMatrix.Matrix41 = colorMatrix.Matrix42 = 0.0f;	colorMatrix.Matrix43 = 0.0f;	colorMatrix.Matrix44 = 1;
						colorMatrix.Matrix33 = .5f;
						break;
				}

				// Normal has no matrix. When a matrix variant is created, slot 0 is filled too,
				// because the translucent second pass draws with it.
				if (colorMatrix != null)
				{
					attrs.SetColorMatrix(colorMatrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
					if (attrsImage[0] == null)
						attrsImage[0] = new ImageAttributes();
				}
				attrsImage[(int)variant] = attrs;
			}

			Rectangle rc = rImg;
			rc.Width = ScaleInfoBase.LogicalToScreen(rImg.Width);
			rc.Height = ScaleInfoBase.LogicalToScreen(rImg.Height);
			gx.DrawImage(
				this.m_img, 
				rc, 
				imgOfs, 0, imgWidth, imgHeight,
				GraphicsUnit.Pixel, attrs);

			if (variant == ImageVariant.Translucent)
			{
				// The colour-keyed copy is built once per image and reused until SetImage or
				// Dispose discards it.
				if (m_resizedImage == null)
				{
					ImageAttributes attr = new ImageAttributes();
					attr.SetColorKey(Color.Black, Color.FromArgb(255, 255, 248));
					this.m_resizedImage = GetResizedImage(m_img, attr);
					attr.Dispose();
				}
				gx.DrawImage(
					this.m_resizedImage, 
					rc, 
					imgOfs, 0, imgWidth, imgHeight,
					GraphicsUnit.Pixel, attrsImage[0]);
			}
		}


		/// <summary>
		/// Blends each channel toward white. For example, channel 0 with alpha 64 gives 191, and
		/// channel 255 stays 255.
		/// </summary>
		private static Color		LightenColor(Color color, int alpha)
		{
			return Color.FromArgb(
				color.R * alpha / 255 + 255 - alpha,
				color.G * alpha / 255 + 255 - alpha,
				color.B * alpha / 255 + 255 - alpha);
		}


		private static SolidBrush	CreateLightenBrush(Color color, int alpha)
		{
			return new SolidBrush(LightenColor(color, alpha));
		}


		/// <summary>
		/// Rebuilds the colour from its red, green and blue only, so the result is fully opaque.
		/// </summary>
		private static Color		OpaqueColor(Color color)
		{
			int r = color.R;
			int g = color.G;
			int b = color.B;
			return Color.FromArgb(r, g, b);
		}


		/// <summary>
		/// Values match the indexes into attrsImage and DrawItemImage's switch.
		/// </summary>
		private enum ImageVariant
		{
			Normal = 0,
			Translucent = 1,
			Grayscale = 2,
			Spare = 3,
		}
	}
}
