/*
 * Replaces a chart frame's background adornment with an upgrade prompt, then paints the prompt
 * from a saved layout. The layout is a logo, an optional wide image, a scaled preview of the chart
 * and two lines of text over the original background. HookFrame saves the frame's background and
 * installs this object, then moves the frame's child controls into a private container.
 * RestoreFrame reverses this. Draw runs between the two, and it must run after HookFrame, because
 * it relies on the saved background and the container. Values such as the upgrade address and
 * licensee name come from "key=value;" pairs in the license's extra data.
 */
namespace DravoTec.WinForms
{
	using System;
	using System.IO;
	using System.Drawing;
	using System.Drawing.Imaging;
	using ImageAttributes = SysaVo.WebForms.Internal.ImageAttributes;
	using System.Windows.Forms;
	using System.Diagnostics;
	using System.Collections;
	using System.Globalization;
	using System.Threading;

	using DravoTec.WinForms.Internal;
	using DravoTec.WinForms.Internal.UI;

	internal sealed class UpgradeAdornment: IAdornment, IUIObject
	{
		/// <summary>
		/// Bit flags tested against pi.paintBar in Draw to choose the layout rectangle, the offset
		/// and whether only the background is painted.
		/// </summary>
		const int PaintFullControl = 4;
		const int PaintFrameOrigin = 128;
		const int PaintOwnBackground = 512;

		readonly Chart m_cht;
		readonly IAmbient m_amb;
		readonly DravoTec.WinForms.Internal.DockableFrame m_fr;
		/// <summary>
		/// Background saved by HookFrame; Draw paints it under the prompt, and RestoreFrame gives
		/// it back to the chart.
		/// </summary>
		IAdornment m_o;

		IAdornmentHost m_hst;
		ContainerControl m_ctl;
		/// <summary>
		/// Holds the cached chart preview rather than a logo; it is exported on the first Draw that
		/// has room for a preview, then reused until RestoreFrame or Dispose releases it.
		/// </summary>
		Image m_imgLogo;
		Link m_link;

		public UpgradeAdornment(Chart cht)
		{
			m_cht = cht;
			m_amb = cht;
			m_fr = cht.Frame as DockableFrame;
			m_hst = cht;
		}

		internal void HookFrame()
		{
			// The current background must be read before it is replaced, or this adornment would
			// draw and later restore itself.
			m_o = m_fr.Background;
			m_fr.Background = this;
			this.AttachContainer(m_fr);
		}

		internal void RestoreFrame()
		{
			if (m_imgLogo != null)
				m_imgLogo.Dispose();
			this.DetachContainer();
			m_cht.SetBackgroundAdornment(m_o);
		}

		/// <summary>
		/// Keeps the first ChartSurface in from and moves every other control to to. Controls are
		/// gathered into a list first because the source collection is cleared afterwards, and a
		/// collection cannot change while it is being enumerated.
		/// </summary>
		static void MoveTo(System.Windows.Forms.Control from, System.Windows.Forms.Control to)
		{
			System.Windows.Forms.Control.ControlCollection cc0 = from.Controls;
			System.Windows.Forms.Control.ControlCollection cc1 = to.Controls;
			ChartSurface btmControl = null;

			ArrayList tmp = new ArrayList();
			foreach (System.Windows.Forms.Control ctl in cc0)
			{
				if (btmControl == null)
					btmControl = ctl as ChartSurface;
				if (!(ctl is ChartSurface))
					tmp.Add(ctl);
			}

			cc0.Clear();
			cc0.Add(btmControl);

			foreach (System.Windows.Forms.Control ctl in tmp)
				cc1.Add(ctl);
		}

		/// <summary>
		/// Points the frame back at the controls parked in the private container; Draw calls this
		/// before exporting the preview, and Reset undoes it afterwards.
		/// </summary>
		void Restore(DockableFrame fr)
		{
			fr.Controls = m_ctl.Controls;
		}

		static void Reset(DockableFrame fr)
		{
			fr.Controls = fr.Container.Controls;
		}

		static void CommandProc(string url)
		{
			Process.Start(url);
		}

		/// <summary>
		/// A cancelled dialog returns with no side effects. Otherwise the address may be opened,
		/// and when starting the process throws SecurityException the address is shown in a message
		/// instead. The license flag is then cleared, throttling is switched on and the chart
		/// repaints with its background reapplied.
		/// </summary>
		internal static void ShowUpgradeDialog(Chart cht)
		{
			string url;

			DevStudioPromptForm frm = new DevStudioPromptForm(cht);
			if (frm.ShowDialog() == DialogResult.Cancel)
				return;
			if (frm.MoreInfoRequested)
			{
				url = String.Format(CultureInfo.InvariantCulture, "http://{0}", GetUpgradeUrl(cht));
				try
				{
					CommandProc(url);
				}
				catch (System.Security.SecurityException)
				{
					string msg = String.Format(CultureInfo.InvariantCulture, 
						((IAmbient)cht).GetStringFromTable("DevStudioLink"), 
						url);
					cht.ShowMessage(msg, null);
				}
			}
			cht.License.ClearPersistentFlag();
			ChartLicense.SetThrottleActive(true);

			cht.ApplyBackground();
			cht.Invalidate();
		}

		internal void AttachContainer(DockableFrame fr)
		{
			m_ctl = new ContainerControl();

			MoveTo(fr.Container, m_ctl);
			fr.Controls = m_ctl.Controls;
			// IgnoreBars is used so that the layout is rebuilt around the relocated controls
			// without laying out bars.
			fr.RecalcLayout(null, LayoutFlag.FullLayout | LayoutFlag.IgnoreBars);
		}

		internal void DetachContainer()
		{
			MoveTo(m_ctl, m_fr.Container);
			m_ctl.Dispose();
			m_fr.Controls = m_fr.Controls;
			m_fr.RecalcLayout(null, LayoutFlag.FullLayout);
		}

		#region IAdornment Members

		/// <summary>
		/// Layout, offset, colour and the plain Draw overload are left empty, so the adornment
		/// takes no space and its only painting is the ref-based Draw below.
		/// </summary>
		void IAdornment.RecalcLayout(AdornmentItem item, ref Rectangle rc, ref Rectangle rc2, int anchorPos)
		{
		}

		void IAdornment.GetInternalOffset(IAdornment background, DockArea area, out int dx, out int dy)
		{
			dx = 0;
			dy = 0;
		}

		AdornmentFlags IAdornment.Flags
		{
			get
			{
				return AdornmentFlags.None;
			}
		}

		IAdornmentHost IAdornment.Host
		{
			get
			{
				return m_hst;
			}
			set
			{
				m_hst = value;
			}
		}

		Color IAdornment.Color
		{
			get
			{
				return Color.Empty;
			}
			set
			{
			}
		}

		void IAdornment.Draw(Graphics gfx, Rectangle rect, Color clr)
		{
		}
		#endregion

		/// <summary>
		/// A null name returns null, which is how Draw skips the logo or the image.
		/// </summary>
		static System.Drawing.Image LoadBmp(string fn)
		{
			if (fn == null)
				return null;
			return (System.Drawing.Image)Chart.GetResourceObject(fn + ".png", true);
		}

		#region IAdornment Members

		AdornmentFlags IAdornment.Draw(AdornmentItem item, IGraphicsEx gfx, ref Rectangle rc, ref AdornmentInfo info,
			ref PaintInfo pi)
		{
			Point offset;
			Color clrBack;
			bool paintLogo;
			Rectangle rcBack, rcText;
			SolidBrush brush;
			Point ptImg, ptLogo;
			string logoName, imgName;
			int useFont, msgFont;
			Color clrText;
			string msg, use;
			int msgHeight, logoHeight, useHeight, useTop, useBottom;
			ImageAttributes attrs;
			ColorMatrix cm;
			Image imgLogo, img;
			int logoWidth, totalWidth;
			Size imgSize, szPreview;
			int space;
			IAdornment border;
			Color backColor;
			bool exported;
			RectangleF rcPreview;

			offset = new Point(0, 0);
			clrBack = info.clrBack;
			paintLogo = true;
			rcBack = rc;
			rcText = rc;

			// The whole rectangle is filled with the adornment's back colour first; the saved
			// background is painted later, clipped to the same area.
			brush = new SolidBrush(clrBack);
			gfx.CurrentObject = this;
			gfx.FillRectangle(brush, rc);
			gfx.CurrentObject = null;
			brush.Dispose();

			// Full-control painting lays out over the whole control rectangle. Without the
			// own-background flag, the chart's BackColor decides the text colour. With it, only an
			// origin offset is computed and just the background is drawn (paintLogo false).
			if (((int)pi.paintBar & PaintFullControl) != 0)
			{
				rc = rcText = (Rectangle)m_amb.ScaleInfo.m_rcControl;
			}
			else if (((int)pi.paintBar & PaintOwnBackground) == 0)
			{
				clrBack = m_cht.BackColor;
			}
			else
			{
				if (((int)pi.paintBar & PaintFrameOrigin) == 0)
				{
					offset.X = m_amb.ScaleInfo.m_rcControl.left;
					offset.Y = m_amb.ScaleInfo.m_rcControl.top;
				}
				else
				{
					offset.X = m_fr.Origin.X - rc.Left;
					offset.Y = m_fr.Origin.Y - rc.Top;
				}
				paintLogo = false;
			}

			ptImg = new Point(0, 0);
			ptLogo = new Point(0, 0);
			logoName = "LogoSmall";
			imgName = null;
			msgFont = 8;

			// Bright backgrounds get black text and dark ones get white, for contrast.
			if (clrBack.GetBrightness() > 0.5)
				clrText = Color.Black;
			else
				clrText = Color.White;

			msg = String.Format(CultureInfo.InvariantCulture, m_amb.GetStringFromTable("DevStudioMsg"), GetLicensee(m_cht));
			use = m_amb.GetStringFromTable("DevStudioUse");
			msgHeight = Width(gfx, msgFont, msg, rc);
			ptLogo.Y = rc.Top + 10 + offset.Y;
			logoHeight = 54;

			// Picks assets by width. For example, width 700 gives the large image and 14 pt, 300
			// gives the small image and 12 pt, and 150 gives the 82-pixel logo at 10 pt with no
			// image.
			if (rc.Width >= 200)
			{
				if (rc.Width >= 600)
				{
					imgName = "DevStudio";
					useFont = 14;
				}
				else
				{
					imgName = "DevStudioSmall";
					useFont = 12;
				}
			}
			else
			{
				logoName = "Logo";
				logoHeight = 82;
				useFont = 10;
			}

			useHeight = Width(gfx, useFont, use, rc);
			useTop = ptLogo.Y + logoHeight;
			useBottom = useTop + useHeight;

			// Shrinks the layout when it is too tall. With rc.Top 0, Height 100, a 20-pixel line
			// and the 82 logo, useBottom is 112, so the small logo is moved to the top: 0+54+20=74
			// fits. If even that fails, the logo is dropped; either way the image is dropped.
			if (rc.Height < useBottom)
			{
				logoName = "LogoSmall";
				logoHeight = 54;
				ptLogo.Y = rc.Top + offset.Y;
				useTop = ptLogo.Y + logoHeight;
				useBottom = useTop + useHeight;

				if (rc.Height < useBottom)
				{
					logoName = null;
					logoHeight = 0;
					useTop = ptLogo.Y;
					useBottom = useTop + useHeight;
				}
				imgName = null;
			}

			attrs = null;
			// Resource images are loaded and drawn under a mutex shared by every instance, so
			// concurrent paints do not touch the same images at once.
			s.WaitOne();
			imgLogo = LoadBmp(logoName);
			img = LoadBmp(imgName);
			logoWidth = (imgLogo != null) ? imgLogo.Width : 0;
			imgSize = (img != null) ? img.Size : Size.Empty;
			s.ReleaseMutex();

			if (img == null)
			{
				ptLogo.X = (rc.Left + rc.Right - logoWidth) / 2;
			}
			else
			{
				attrs = new ImageAttributes();
				// Scales each RGB channel by the text colour; black text zeroes the channels so
				// the image renders dark, while white keeps the identity matrix.
				if (clrText != Color.White)
				{
					cm = new ColorMatrix();
					cm.Matrix00 = clrText.R / 255f;
					cm.Matrix11 = clrText.G / 255f;
					cm.Matrix22 = clrText.B / 255f;
					attrs.SetColorMatrix(cm, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
				}

				totalWidth = logoWidth + imgSize.Width;
				ptLogo.X = rc.Left + (rc.Width - totalWidth) / 2 + offset.X;
				ptImg.X = ptLogo.X + logoWidth;
				// The logo and image are centred together horizontally, and the image is centred
				// vertically against the logo's height.
				ptImg.Y = ptLogo.Y + (logoHeight - imgSize.Height) / 2;
			}

			gfx.Graphics.SetClip(rcBack);
			m_o.Draw(gfx.Graphics, rcBack, Color.Empty);

			if (!paintLogo)
			{
				gfx.Graphics.ResetClip();
				return AdornmentFlags.Handled;
			}

			// When the message will not fit under the usage line it is suppressed; a font size of
			// 0 makes DrawText return early.
			if (rc.Height < useBottom + msgHeight)
			{
				msgHeight = 0;
				msgFont = 0;
			}

			szPreview = Size.Empty;
			// The preview is sized with a 5:3 ratio. For example, widths 100+400 give 500×300.
			// With 200 pixels of space the preview shrinks to 190 high and 316 wide. The leftover
			// 10 pixels are halved, and everything moves down 5 to centre it.
			if ((img != null) && (rc.Width > 200))
			{
				szPreview.Width = logoWidth + imgSize.Width;
				szPreview.Height = szPreview.Width * 3 / 5;
				space = rc.Height - (useBottom + msgHeight);

				if (space - szPreview.Height < 0)
				{
					if (space <= 80)
					{
						szPreview = Size.Empty;
					}
					else
					{
						szPreview.Height = space - 10;
						szPreview.Width = szPreview.Height * 5 / 3;
					}
				}

				if (!szPreview.IsEmpty)
				{
					space -= szPreview.Height;
					space /= 2;
					ptLogo.Y += space;
					ptImg.Y += space;
					useTop += space;
					useBottom += space;
				}
			}

			s.WaitOne();
			if (imgLogo != null)
				gfx.DrawImage(imgLogo, ptLogo.X, ptLogo.Y);

			if (img != null)
			{
				if (attrs != null)
				{
					gfx.DrawImage(img, new Rectangle(ptImg, imgSize), 0, 0, imgSize.Width, imgSize.Height, GraphicsUnit.Pixel, attrs);
					attrs.Dispose();
				}
				else
				{
					gfx.DrawImage(img, ptImg.X, ptImg.Y);
				}
			}
			s.ReleaseMutex();

			if (!szPreview.IsEmpty)
			{
				border = null;
				backColor = Color.Empty;
				exported = false;

				// Exporting with this adornment, the border and the parked controls in place would
				// capture the prompt itself, so they are removed temporarily. An explicitly set
				// BackColor is saved so it can be reapplied.
				if (m_imgLogo == null)
				{
					exported = true;
					border = m_fr.Border;
					if (m_cht.ShouldSerializeBackColor())
						backColor = m_cht.BackColor;

					m_fr.Background = null;
					m_fr.Border = null;
					this.Restore(m_fr);
					m_cht.License.ClearPersistentFlag();

					try
					{
						m_cht.IgnoreBackground = true;
						// A metafile at four times the preview size is tried first; on
						// SecurityException a bitmap at twice the size is exported instead.
						m_cht.ExportImageSize = new Size(szPreview.Width * 4, szPreview.Height * 4);
						m_imgLogo = m_cht.ExportMetafile((Stream)null);
					}
					catch (System.Security.SecurityException)
					{
						m_cht.ExportImageSize = new Size(szPreview.Width * 2, szPreview.Height * 2);
						m_imgLogo = m_cht.ExportBitmap((Stream)null);
					}

					m_cht.IgnoreBackground = false;
					m_cht.License.MarkValidated();
				}

				// The preview sits below the usage text, centred on the span covered by the logo
				// and image.
				rcPreview = new RectangleF(ptLogo.X + (logoWidth + imgSize.Width - szPreview.Width) / 2, useBottom, szPreview.Width, szPreview.Height);
				gfx.DrawImage(m_imgLogo, rcPreview);

				if (exported)
				{
					m_fr.Background = this;
					m_fr.Border = border;
					Reset(m_fr);

					if (!backColor.IsEmpty)
						m_cht.BackColor = backColor;

					m_cht.ExportImageSize = Size.Empty;
					m_fr.RecalcLayout(null, LayoutFlag.FullLayout | LayoutFlag.NoVisible);
				}
			}

			DrawText(gfx, rcText, useTop, useFont, use, clrText);
			// A top of -1 makes DrawText align the message to the bottom of rcText.
			DrawText(gfx, rcText, -1, msgFont, msg, clrText);

			gfx.Graphics.ResetClip();
			return AdornmentFlags.Handled;
		}

		#endregion

		void IDisposable.Dispose()
		{
			if (m_imgLogo != null)
			{
				m_imgLogo.Dispose();
				m_imgLogo = null;
			}
			ChartHelpers.DisposeObject(m_ctl);
		}

		#region IUIObject Members

		HitType IHitTestElement.HitType
		{
			get
			{
				return HitType.StripLink;
			}
		}

		object IHitTestElement.ContextData
		{
			get
			{
				return null;
			}
		}

		int IUIObject.GetCommandMenu()
		{
			return -1;
		}

		void IUIObject.OnCommandEvent(object sender, CommandsEventArgs ce, ref bool eh /* handled */)
		{
		}

		/// <summary>
		/// Only UIValue.Link has a value; the link is built on first request and reused.
		/// </summary>
		object IUIObject.GetValue(UIValue uiv /* what */)
		{
			if (uiv != UIValue.Link)
				return null;
			if (m_link == null)
			{
				m_link = new Link();
				m_link.Url = "http://" + GetUpgradeUrl(m_cht);
			}
			return m_link;
		}

		bool IUIObject.MouseTrack(int x, int y)
		{
			return false;
		}

		string IUIObject.GetString(UIString uis)
		{
			return null;
		}

		#endregion

		/// <summary>
		/// Finds "key=" in the extra data and returns the text up to the next ';' or the end. For
		/// "DSU=a/b;DSN=X", the key DSN yields "X". Null extra data or a missing key yields
		/// defValue.
		/// </summary>
		static string GetValueByKey(Chart cht, string pKey, string defValue)
		{
			string v;
			int i0, i1;

			v = cht.License.GetExtraData();
			pKey = String.Format(CultureInfo.InvariantCulture, "{0}=", pKey);
			i1 = pKey.Length;
			i0 = (v == null) ? -1 : v.IndexOf(pKey);
			if (i0 == -1)
				return defValue;
			i0 += i1;
			i1 = v.IndexOf(';', i0);
			if (i1 == -1)
				i1 = v.Length;

			return v.Substring(i0, i1 - i0);
		}

		static internal string GetUpgradeUrl(Chart cht)
		{
			return GetValueByKey(cht, "DSU", "www.sysavo.com/upgradedevstudio/");
		}

		static internal string GetLicensee(Chart cht)
		{
			return GetValueByKey(cht, "DSN", "SysaVo");
		}

		/// <summary>
		/// Returns a height despite its name: the height of text wrapped to r.Width, or one line's
		/// height when text is null. A size of 0 returns 0.
		/// </summary>
		static int Width(IGraphicsEx gfx, int fntPts, string text, Rectangle r)
		{
			Font f;
			int hght;

			if (fntPts == 0)
				return 0;

			f = new Font("Verdana", fntPts);

			if (text != null)
			{
				SizeF sz = gfx.Graphics.MeasureString(text, f, r.Width);
				hght = (int)sz.Height;
			}
			else
				hght = (int)f.GetHeight(gfx.Graphics);

			f.Dispose();
			return hght;
		}

		internal static void DrawText(IGraphicsEx gfx, 
			Rectangle rect, int top, int fntPts, 
			string text, 
			Color clr)
		{
			Font font;
			Brush brush;
			StringFormat format;
			Size size;

			if (fntPts == 0)
				return;

			font = new Font("Verdana", fntPts);
			brush = new SolidBrush(clr);
			format = new StringFormat();

			SizeF sz = gfx.MeasureString(text, font);
			size = sz.ToSize();

			format.Alignment = StringAlignment.Center;

			// With a top given, text starts there and is centred unless it is wider than the
			// rectangle, in which case it is left-aligned. Otherwise it is centred at the bottom
			// of the rectangle.
			if (top >= 0)
			{
				rect.Y = top;
				if (size.Width > rect.Width)
					format.Alignment = StringAlignment.Near;
			}
			else
				format.LineAlignment = StringAlignment.Far;

			gfx.DrawString(text, font, brush, rect, format);
			format.Dispose();
			brush.Dispose();
			font.Dispose();
		}

		static Mutex s = new Mutex();
	}
}
