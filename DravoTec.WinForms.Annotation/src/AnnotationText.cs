/*
 * Draws an annotation box whose text can be rotated in quarter turns and edited in place through a
 * TextBox laid over the box. Text, font and orientation changes refit the bounds through
 * SizeToFit. When no owner collection is there to measure with, the fit is deferred through
 * SizePending and SetOwner runs it later. The editor exists only between entering and leaving the
 * selected state, and EditBox being non-null is what marks that state. A shrinking ResizeTo may
 * swap in a scaled pixel font that RestoreBounds disposes and replaces with the saved one.
 */
namespace DravoTec.WinForms.Annotation
{
    using DravoTec.WinForms;
    using DravoTec.WinForms.Internal;
    using System;
    using System.Drawing;
    using System.Security;
    using System.Windows.Forms;

    public class AnnotationText : AnnotationObject
    {
        /// <summary>
        /// Null means MyFont falls back to the host's default font; a font assigned here is
        /// disposed by Dispose and by RestoreBounds, so the object owns it.
        /// </summary>
        internal Font ActiveFont;
        internal Font PreviousFont;
        internal TextBox EditBox;
        internal string TextContent;
        /// <summary>
        /// Number of quarter turns applied to the text: DrawTextContent rotates the text rectangle
        /// this many times, and an odd value swaps width and height in SizeToFit.
        /// </summary>
        internal int OrientationStep;
        internal Color TextColorValue;
        internal StringAlignment AlignValue;
        internal StringAlignment LineAlignValue;
        /// <summary>
        /// Set when a fit was requested with no OwnerCollection to measure with; SetOwner retries
        /// it and a manual ResizeBy cancels it.
        /// </summary>
        internal bool SizePending;
        private DrawTextStyles _styles;
        /// <summary>
        /// True only while ActiveFont is the scaled copy made by ResizeTo, telling RestoreBounds to
        /// dispose it and bring PreviousFont back.
        /// </summary>
        private bool _fontScaled;

        public AnnotationText()
        {
            this.EditBox = null;
            this._styles = DrawTextStyles.WordWrap;
            this.OrientationStep = 0;
            this.AlignValue = StringAlignment.Near;
            this.LineAlignValue = StringAlignment.Near;
            this.TextContent = "Text";
            this.TextColorValue = Color.Black;
            this.SizePending = false;
        }

        /// <summary>
        /// SizeToFit either measures right away or just sets SizePending when the object has no
        /// OwnerCollection yet.
        /// </summary>
        public AnnotationText(string text) : this()
        {
            this.TextContent = text;
            this.SizeToFit();
        }

        /// <summary>
        /// Display bounds shrunk by the border width on every side, e.g. a 100x50 box at (0,0) with
        /// a 2 px border gives (2,2,96,46); both painting and the edit box use it.
        /// </summary>
        protected virtual Rectangle TextRect
        {
            get
            {
                Rectangle rectangleCanvasCoords = this.DisplayBounds;
                rectangleCanvasCoords.Inflate(-this.BorderLine.Width, -this.BorderLine.Width);
                return rectangleCanvasCoords;
            }
        }

        /// <summary>
        /// The edit box is realigned after every commit so it tracks moves and resizes while
        /// editing.
        /// </summary>
        protected override void CommitBounds(bool reAttach)
        {
            base.CommitBounds(reAttach);
            this.UpdateEditBox();
        }

        /// <summary>
        /// gx.CurrentObject is cleared only for the text drawing and restored afterwards, and only
        /// when it was set.
        /// </summary>
        protected override void IntPaint(IGraphicsEx gx, bool hitTest, Rectangle r)
        {
            Rectangle rectangleRect = base.NormalizeRectangle(r);
            gx.FillRectangle(this.FillBrush, rectangleRect.X, rectangleRect.Y, rectangleRect.Width, rectangleRect.Height);
            gx.DrawRectangle(this.OutlinePen, rectangleRect.X, rectangleRect.Y, rectangleRect.Width, rectangleRect.Height);
            object currentObject = gx.CurrentObject;
            if (currentObject != null)
            {
                gx.CurrentObject = null;
            }
            this.DrawTextContent(gx);
            if (currentObject != null)
            {
                gx.CurrentObject = currentObject;
            }
        }

        /// <summary>
        /// Bounds become the measured text plus the border on both sides plus one pixel: 40x15 text
        /// with a 2 px border gives 45x20, or 20x45 at an odd orientation. CommitBounds then also
        /// repositions any open edit box.
        /// </summary>
        protected virtual void SizeToFit(Graphics g)
        {
            SizeF ef = g.MeasureString(this.TextContent, this.MyFont);
            Size size = ef.ToSize();
            if ((this.OrientationStep & 1) == 1)
            {
                int width = size.Width;
                size.Width = size.Height;
                size.Height = width;
            }
            Rectangle rectangleCanvasCoords = this.BaseBounds;
            rectangleCanvasCoords.Width = size.Width + (this.BorderLine.Width * 2) + 1;
            rectangleCanvasCoords.Height = size.Height + (this.BorderLine.Width * 2) + 1;
            this.BaseBounds = rectangleCanvasCoords;
            this.SizePending = false;
            this.CommitBounds(false);
        }

        internal void DrawTextContent(IGraphicsEx gx)
        {
            Rectangle textRect = this.TextRect;
            // Integer centre rounded up: Left 10 and Right 51 give 31.
            Point point = new Point((textRect.Left + textRect.Right + 1) / 2, (textRect.Top + textRect.Bottom + 1) / 2);
            // Moving the centre to the origin makes each loop step a quarter turn, (x,y) to
            // (-y,x), around the box centre.
            textRect.Offset(-point.X, -point.Y);
            for (int i = 0; i < this.OrientationStep; i++)
            {
                // Left -20, top -5, right 20, bottom 5 becomes FromLTRB(5, -20, -5, 20), a
                // negative width that NormalizeRectangle below is left to straighten out.
                textRect = Rectangle.FromLTRB(-textRect.Top, textRect.Left, -textRect.Bottom, textRect.Right);
            }
            textRect.Offset(point.X, point.Y);
            textRect = base.NormalizeRectangle(textRect);
            DrawText text = new DrawText(this.TextColorValue, this.AlignValue, this.LineAlignValue, this._styles, this.OrientationStep * 900, true);
            text.DrawString(gx, this.MyFont, this.TextContent, ref textRect);
            text.Dispose();
        }

        /// <summary>
        /// A manual resize replaces any pending automatic fit.
        /// </summary>
        internal override void ResizeBy(int deltaX, int deltaY, bool commit, HitFlag hit, bool reAttach)
        {
            base.ResizeBy(deltaX, deltaY, commit, hit, reAttach);
            this.SizePending = false;
        }

        internal void UpdateEditBox()
        {
            if (this.EditBox != null)
            {
                Rectangle textRect = this.TextRect;
                this.EditBox.Location = new Point(textRect.X, textRect.Y);
                this.EditBox.Width = textRect.Width;
                this.EditBox.Height = textRect.Height;
                this.EditBox.Refresh();
            }
        }

        /// <summary>
        /// A SecurityException from focusing or selecting is swallowed, leaving the box unfocused.
        /// </summary>
        internal void FocusEditBox()
        {
            try
            {
                if (this.EditBox != null)
                {
                    this.EditBox.Focus();
                    this.EditBox.SelectAll();
                }
            }
            catch (SecurityException)
            {
            }
        }

        /// <summary>
        /// Losing the owner or its container first closes an open editor, so the TextBox doesn't
        /// stay parented to the old window. A deferred fit is retried after the base call and is
        /// deferred again if OwnerCollection is still null.
        /// </summary>
        internal override void SetOwner(Annotations owner)
        {
            if ((owner == null) || (owner.Container == null))
            {
                this.OnSelectedChanged(false);
            }
            base.SetOwner(owner);
            if (this.SizePending)
            {
                this.SizeToFit();
            }
        }

        protected Font MyFont
        {
            get
            {
                if (this.ActiveFont != null)
                {
                    return this.ActiveFont;
                }
                if (this.ContainerHost != null)
                {
                    return this.ContainerHost.DefaultFont();
                }
                return null;
            }
        }

        /// <summary>
        /// Order matters: the base HitTest wins on any positive result. Next comes the text area,
        /// but only when not editing and Kind2 is permitted. Last is the box grown by 3 px on each
        /// side, so (8,8) hits a box at (10,10).
        /// </summary>
        internal override HitFlag HitTestPixels(Point pt)
        {
            if (!this.IsVisible)
            {
                return HitFlag.NoHit;
            }
            HitFlag neg = this.HitTest(pt);
            if ((int) neg > 0)
            {
                return neg;
            }
            Rectangle rectangleString;
            if ((this.EditBox == null) && ((this.Permissions & Kind.Kind2) == Kind.Kind2))
            {
                rectangleString = this.TextRect;
                if (rectangleString.Contains(pt))
                {
                    return (HitFlag) 8231;
                }
            }
            rectangleString = this.DisplayBounds;
            rectangleString.Inflate(3, 3);
            if (!rectangleString.Contains(pt))
            {
                return HitFlag.NoHit;
            }
            neg = HitFlag.Select;
            if ((this.Permissions & Kind.Kind1) == Kind.Kind1)
            {
                neg |= (HitFlag) 17;
            }
            if ((this.Permissions & Kind.Kind2) == Kind.Kind2)
            {
                neg |= HitFlag.Modify;
            }
            return neg;
        }

        /// <summary>
        /// Entering creates and shows the editor and leaving copies its text back and removes it; a
        /// call matching the current state does nothing.
        /// </summary>
        internal override void OnSelectedChanged(bool enter)
        {
            if ((this.EditBox != null) == enter)
            {
                return;
            }
            if (enter)
            {
                this.EditBox = new TextBox();
                this.EditBox.Font = this.MyFont;
                this.EditBox.Location = new Point(0, 0);
                this.EditBox.Text = this.TextContent;
                this.EditBox.BorderStyle = BorderStyle.None;
                this.EditBox.AcceptsReturn = true;
                this.EditBox.Multiline = true;
                // FromArgb forces full alpha, so a half-transparent fill shows opaque behind the
                // editor; a transparent fill shows white.
                if (this.FillColor == Color.Transparent)
                {
                    this.EditBox.BackColor = Color.White;
                }
                else
                {
                    this.EditBox.BackColor = Color.FromArgb(0xff, this.FillColor);
                }
                if (((int) this._styles & 0x400) != 0)
                {
                    this.EditBox.WordWrap = true;
                }
                else
                {
                    this.EditBox.ScrollBars = ScrollBars.Both;
                }
                this.UpdateEditBox();
                // Needs ContainerHost set, as it is dereferenced without a check here.
                this.EditBox.Parent = (Control) this.ContainerHost.Window;
                this.EditBox.Show();
                this.FocusEditBox();
            }
            else
            {
                // SelectAll makes SelectedText the whole contents; TextContent is assigned
                // directly, so the bounds are not refit to the edited text.
                this.EditBox.SelectAll();
                this.TextContent = this.EditBox.SelectedText;
                try
                {
                    this.EditBox.Hide();
                    this.EditBox.Parent.Controls.Remove(this.EditBox);
                }
                catch (SecurityException)
                {
                }
                this.EditBox = null;
                if (this.ContainerHost != null)
                {
                    try
                    {
                        Control window = (Control) this.ContainerHost.Window;
                        // Focus moves to the parent of the host window so keystrokes leave the
                        // removed editor.
                        window.Parent.Focus();
                    }
                    catch (SecurityException)
                    {
                    }
                }
            }
            this.InvalidateView();
        }

        internal override void RotateAround(bool clockWise, Point center)
        {
            // Adding 3 mod 4 is one step back: from 0 clockWise gives 3, otherwise from 3 gives 0.
            this.OrientationStep = (this.OrientationStep + (clockWise ? 3 : 1)) % 4;
            base.RotateAround(clockWise, center);
        }

        internal override bool ResizeTo(Point multiplier, Point divisor)
        {
            bool resized = base.ResizeTo(multiplier, divisor);
            // Only a scale below one (multiplier.Y under divisor.Y) shrinks the font; growing keeps the current
            // font.
            if (resized && (multiplier.Y < divisor.Y))
            {
                Font myFont = this.MyFont;
                if (myFont.Unit != GraphicsUnit.Pixel)
                {
                    // Rebuilds the font in pixels, scaled by multiplier / divisor: a 12pt font is 16px
                    // at 96 dpi, and a scale of 75 / 100 gives 12px. Fonts already in
                    // pixels are left as they are.
                    Font newFont = new Font(myFont.FontFamily, myFont.SizeInPoints * 96f / 72f * multiplier.Y / divisor.Y, myFont.Style, GraphicsUnit.Pixel, myFont.GdiCharSet, myFont.GdiVerticalFont);
                    // PreviousFont may be null when the font came from the host default;
                    // RestoreBounds then puts null back.
                    this.PreviousFont = this.ActiveFont;
                    this.ActiveFont = newFont;
                    this._fontScaled = true;
                }
            }
            return resized;
        }

        /// <summary>
        /// Undoes a ResizeTo: the scaled font is disposed and the font held before the scale
        /// becomes active again.
        /// </summary>
        internal override void RestoreBounds()
        {
            base.RestoreBounds();
            if (this._fontScaled)
            {
                this.ActiveFont.Dispose();
                this.ActiveFont = this.PreviousFont;
                this.PreviousFont = null;
                this._fontScaled = false;
            }
        }

        /// <summary>
        /// One method serves both loading and saving, keyed by name; the third argument is the
        /// default for a missing entry.
        /// </summary>
        protected override void Serialize(bool saving, IPersistBase pers)
        {
            base.Serialize(saving, pers);
            pers.Serialize("Orientation", ref this.OrientationStep, 0);
            this._styles = (DrawTextStyles) pers.Serialize("TextStyle", this._styles, DrawTextStyles.WordWrap);
            pers.Serialize("Text", ref this.TextContent);
            pers.Serialize("TextColor", ref this.TextColorValue);
            pers.Serialize("Font", ref this.ActiveFont);
            this.AlignValue = (StringAlignment) pers.Serialize("Align", this.AlignValue, StringAlignment.Near);
            this.LineAlignValue = (StringAlignment) pers.Serialize("LineAlignment", this.LineAlignValue, StringAlignment.Near);
        }

        /// <summary>
        /// ActiveFont is disposed whether or not disposing is true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (this.ActiveFont != null)
            {
                this.ActiveFont.Dispose();
                this.ActiveFont = null;
            }
            base.Dispose(disposing);
        }

        public string Text
        {
            get
            {
                return this.TextContent;
            }
            // Refits the bounds, or marks the fit pending when there is no owner.
            set
            {
                this.TextContent = value;
                this.SizeToFit();
            }
        }

        public Font Font
        {
            get
            {
                return this.ActiveFont;
            }
            set
            {
                this.ActiveFont = value;
                this.SizeToFit();
            }
        }

        public Color TextColor
        {
            get
            {
                return this.TextColorValue;
            }
            // TextColor, Align, LineAlignment and Orientation only store the value and neither
            // refit nor repaint.
            set
            {
                this.TextColorValue = value;
            }
        }

        public StringAlignment Align
        {
            get
            {
                return this.AlignValue;
            }
            set
            {
                this.AlignValue = value;
            }
        }

        public StringAlignment LineAlignment
        {
            get
            {
                return this.LineAlignValue;
            }
            set
            {
                this.LineAlignValue = value;
            }
        }

        public int Orientation
        {
            get
            {
                return this.OrientationStep;
            }
            // Stored without reducing modulo 4; RotateAround later wraps it, and a negative value
            // rotates nothing in DrawTextContent.
            set
            {
                this.OrientationStep = value;
            }
        }

        public void SizeToFit()
        {
            if (this.OwnerCollection != null)
            {
                this.SizeToFit(this.OwnerCollection.MeasureGraphics);
            }
            else
            {
                this.SizePending = true;
            }
        }

        public bool WordWrap
        {
            get
            {
                return (((int) this._styles & 0x400) != 0);
            }
            set
            {
                if (value)
                {
                    this._styles |= DrawTextStyles.WordWrap;
                }
                else
                {
                    this._styles &= ~DrawTextStyles.WordWrap;
                }
            }
        }

        /// <summary>
        /// Clip is true when the NoClip flag is clear, so setting it false adds NoClip.
        /// </summary>
        public bool Clip
        {
            get
            {
                return (((int) this._styles & 0x200) == 0);
            }
            set
            {
                if (!value)
                {
                    this._styles |= DrawTextStyles.NoClip;
                }
                else
                {
                    this._styles &= ~DrawTextStyles.NoClip;
                }
            }
        }

        /// <summary>
        /// Setting this opens or closes the in-place editor through OnSelectedChanged, just as
        /// selection changes do.
        /// </summary>
        public bool Active
        {
            get
            {
                return (this.EditBox != null);
            }
            set
            {
                if (value != this.Active)
                {
                    this.OnSelectedChanged(value);
                }
            }
        }
    }
}
