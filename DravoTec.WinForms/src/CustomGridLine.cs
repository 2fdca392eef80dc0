/*
 * Models one user-defined gridline at a fixed value on an axis, with an optional text label, and
 * handles its persistence, painting, hit detection and command handling for a chart. The owning
 * collection and axis give it context through SetAmbient, SetCollection, SetIndex and the internal
 * Axis setter. The ambient supplies the fallback font and text color and receives repaint
 * requests. DrawLabel takes a back flag that selects a back or front pass; it draws the line
 * through GalleryPaintMark.DrawAxisLine, then places a label built by BuildLabelText inside the
 * chart area or in a margin. GetRepaintFlags reports which margin side an outside label uses, and
 * most display switches are bits of one CustomGridLineStyles field shared by several boolean
 * properties.
 */
using DravoTec.WinForms.Adornments;
using DravoTec.WinForms.Internal;
using DravoTec.WinForms.Internal.Highlight;
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.Text;

namespace DravoTec.WinForms
{
    /// <summary>
    /// This class represents a custom gridline of a axis.
    /// </summary>
    [TypeConverter(typeof(DravoTec.WinForms.InstanceDescriptorConverter))]
    public class CustomGridLine : Line, DravoTec.WinForms.Internal.IRequiresAmbient, DravoTec.WinForms.Internal.IRequiresIndex, ICollectionOwner, DravoTec.WinForms.Internal.IPersistable, DravoTec.WinForms.Internal.IUIObject, IDisposable, DravoTec.WinForms.Internal.Highlight.IHighlightObject, ILegendBoxItem
    {
        /// <summary>
        /// Owning collection, set through ICollectionOwner; the Text setter reports text changes to
        /// it under m_index.
        /// </summary>
        private AttributeCollection container_;
        /// <summary>
        /// Position of the gridline in axis units; it is persisted only when the Scale section of
        /// the file contents is requested.
        /// </summary>
        private double value_;
        /// <summary>
        /// Bit set read by DrawLabel, GetRepaintFlags and the ShowText, ShowLine and OutsideText
        /// properties; ExtraStyle replaces it whole, while those properties change single bits.
        /// </summary>
        private CustomGridLineStyles style_;
        private string text_;
        /// <summary>
        /// Read through the current Ambient on each access; ShouldSerializeTextColor persists it
        /// only when IsFromAmbient is false.
        /// </summary>
        private DravoTec.WinForms.Internal.AmbientColor textColor_;
        private DravoTec.WinForms.Internal.AmbientFont font_;
        /// <summary>
        /// May stay null until the Link getter creates it or deserialization supplies it;
        /// SetAmbient initializes it only when it already exists.
        /// </summary>
        private Link link_;
        /// <summary>
        /// Chooses the label position along the line and, when OutsideText is set, which margin
        /// receives the label; lineAlignment_ positions it across the line.
        /// </summary>
        private StringAlignment alignment_;
        private StringAlignment lineAlignment_;
        /// <summary>
        /// Position within the owning collection, set through IRequiresIndex; the Text setter and
        /// the Axis string of GetString use it.
        /// </summary>
        private int m_index;
        private Axis axis_;
        private ConditionalHighlightAttributes highlight_;

        /// <summary>
        /// Class constructor
        /// </summary>
        public CustomGridLine()
            :
            base(DravoTec.WinForms.Internal.ElementColor.GridText)
        {
            // The base constructor gives the line the grid-text element color, while labels
            // default to the label-text color; starting from an empty string keeps a default
            // instance's text from being null.
            this.text_ = string.Empty;
            this.textColor_ = new DravoTec.WinForms.Internal.AmbientColor(DravoTec.WinForms.Internal.ElementColor.LabelText);
            this.font_ = default(DravoTec.WinForms.Internal.AmbientFont);
            this.highlight_ = new ConditionalHighlightAttributes();
        }

        /// <summary>
        /// Class constructor
        /// </summary>
        /// <param name="value">
        /// The custom gridline value along the axis, the <see cref="Value" />.
        /// </param>
        /// <param name="text">
        /// The <see cref="Text" />.
        /// </param>
        public CustomGridLine(double value, string text)
            :
            this()
        {
            // Chains to the parameterless constructor first so the color, font and highlight
            // defaults exist; a null text is stored as given.
            this.value_ = value;
            this.text_ = text;
        }

        void IDisposable.Dispose()
        {
            // Releases only the label font holder.
            this.font_.Dispose();
        }

        void DravoTec.WinForms.Internal.IRequiresAmbient.SetAmbient(DravoTec.WinForms.Internal.IAmbient ambient)
        {
            // The base ambient is set before the link is initialized with the same object; the
            // explicit cast requires that ambient to implement ILinkHost, otherwise
            // InvalidCastException is thrown.
            this.SetAmbient(ambient);
            if (this.link_ != null)
            {
                this.link_.Init(this, (DravoTec.WinForms.Internal.ILinkHost)ambient);
            }
        }

        void ICollectionOwner.SetCollection(AttributeCollection owner)
        {
            this.container_ = owner;
        }

        void DravoTec.WinForms.Internal.IRequiresIndex.SetIndex(int index)
        {
            this.m_index = index;
        }

        void DravoTec.WinForms.Internal.IPersistable.Serialize(bool saving, DravoTec.WinForms.Internal.IPersistBase persist)
        {
            FileContents fileContents;
            // Each section below is read or written only when its FileContents bit is requested,
            // so a partial load or save, such as scale only, leaves every other field untouched.
            fileContents = (FileContents)persist.FileContents;
            if ((fileContents & FileContents.Scale) != 0)
            {
                persist.Serialize("Value", ref this.value_, 0d);
            }
            // Text is persisted if either the general Text bit or the CustomGridlinesText bit is
            // present.
            if ((fileContents & (FileContents.Text | FileContents.CustomGridlinesText)) != 0)
            {
                persist.Serialize("Text", ref this.text_);
            }
            if ((fileContents & FileContents.General) != 0)
            {
                this.style_ = (CustomGridLineStyles)persist.Serialize("Flags", (Enum)this.style_, (Enum)CustomGridLineStyles.None);
                // When persist.Flags has the bit with value 2 set, the combined style handled just
                // above also goes through three named flags, ShowText, ShowLine and OutsideText,
                // each tied to one style bit, and the result is folded back into style_.
                if (((int)persist.Flags & 2) != 0)
                {
                    uint num;
                    num = (uint)this.style_;
                    num = ChartHelpers.SerializeFlag(persist, "ShowText", num, 1U, true, false);
                    num = ChartHelpers.SerializeFlag(persist, "ShowLine", num, 32U, true, false);
                    num = ChartHelpers.SerializeFlag(persist, "OutsideText", num, 64U, false, true);
                    this.style_ = (CustomGridLineStyles)num;
                }
                this.alignment_ = (StringAlignment)persist.Serialize("Alignment", (Enum)this.alignment_, (Enum)StringAlignment.Near);
                this.lineAlignment_ = (StringAlignment)persist.Serialize("LineAlignment", (Enum)this.lineAlignment_, (Enum)StringAlignment.Near);
                // SerializeLink can return a different instance than the one passed, so the field
                // is reassigned; this is how a loaded link can exist without the Link getter
                // having run.
                this.link_ = DravoTec.WinForms.Link.SerializeLink(persist, this.link_);
                this.highlight_ = (ConditionalHighlightAttributes)persist.Serialize("Highlight", this.highlight_, "ConditionalHighlightAttributes", default(DravoTec.WinForms.Internal.ObjFlags));
            }
            if ((fileContents & FileContents.Fonts) != 0)
            {
                this.font_.Serialize("Font", persist);
            }
            if ((fileContents & FileContents.ColorsAndStyles) != 0)
            {
                this.textColor_.Serialize("TextColor", persist);
                // The base Line settings belong to the same section as the text color.
                this.Serialize(persist);
            }
        }

        /// <summary>
        /// Returns a string for display of the value.
        /// Uses the axes formatting information along with the Text property.
        /// </summary>
        internal string BuildLabelText(Axis axis)
        {
            // Without ShowValue the stored text is returned unchanged, including null.
            if ((this.style_ & CustomGridLineStyles.ShowValue) == 0)
            {
                return this.text_;
            }

            StringBuilder str;
            // With text "Target", value 50 and ShowValue set, the result is "Target=" followed by
            // the axis format of 50, e.g. "Target=50"; with empty or null text it is just the
            // formatted number, with no "=".
            str = new StringBuilder(this.text_);
            // A null axis, as GetString passes for the caption, skips the number, so only the text
            // comes back even when ShowValue is set.
            if (axis != null)
            {
                if (str.Length != 0)
                {
                    str.Append("=");
                }

                str.Append(axis.GetActiveValueFormat().FormatNumber(this.value_));
            }

            return str.ToString();
        }

        /// <summary>
        /// Paints a custom gridline.
        /// </summary>
        internal void DrawLabel(GalleryPaintMark paint, Axis axis, bool back)
        {
            IGraphicsEx gx;
            gx = paint.m_gx;
            // A hidden gridline returns before CurrentObject is set, so nothing needs resetting on
            // this path.
            if ((this.style_ & CustomGridLineStyles.Hide) != 0)
            {
                return;
            }

            DravoTec.WinForms.Internal.ScaleInfoBase scaleInfo;
            scaleInfo = paint.m_scaleInfo;
            // Everything drawn until the reset at the end is attributed to this gridline.
            gx.CurrentObject = this;
            // Find if we have a horiz or vertical axis
            bool isHoriz;
            isHoriz = axis.IsHorizontal(scaleInfo);
            // The state of the gridline to draw
            HighlightState gridLineState;
            gridLineState = HighlightState.Normal;
            if (paint.HasHighlightMode)
            {
                // This one state drives both the line drawing and the label color below.
                gridLineState = paint.m_highlightManager.GetState(DravoTec.WinForms.Internal.Highlight.HighlightType.CustomGridLine, this);
            }

            int point;
            // -1 means no position; it stays so when this pass draws nothing, and then the label
            // is skipped as well.
            point = -1;
            bool backOnly;
            backOnly = (this.style_ & CustomGridLineStyles.BackOnly) != 0;
            // When back is set, only back-only gridlines are drawn, or all of them in 3D; when it
            // is clear, only those that are not back-only. Each gridline's line and label
            // therefore appear in one pass in 2D.
            if (back ? (backOnly || paint.IsFlag(DravoTec.WinForms.Internal.AttributesFlags.Show3D)) : !backOnly)
            {
                // HideLine is passed as an argument instead of skipping the call, because the
                // label needs the position returned here; skipping the call would also lose the
                // text.
                point = paint.DrawAxisLine(back, this.value_, axis, isHoriz, this, (this.style_ & CustomGridLineStyles.HideLine) == 0, gridLineState);
            }

            // A label is drawn only outside rotated view, with text not hidden, and when this pass
            // produced a position.
            if (!paint.m_rotatedView && (this.style_ & CustomGridLineStyles.HideText) == 0 && point != -1)
            {
                Font textFont;
                textFont = this.Font;
                int textAngle;
                // Labels on a horizontal axis get the angle value 900 and all others 0; the bounds
                // and measured size are swapped further down to match.
                textAngle = isHoriz ? 900 : 0;
                Color drawColor;
                // Priority: Monochrome forces black, then ColorText uses the line color, otherwise
                // TextColor; the highlight state then adjusts whichever color was chosen.
                if (paint.IsStyle(ChartStyles.Monochrome))
                {
                    drawColor = Color.Black;
                }
                else if ((this.style_ & CustomGridLineStyles.ColorText) != 0)
                {
                    drawColor = this.Color;
                }
                else
                {
                    drawColor = this.TextColor;
                }

                if (paint.HasHighlightMode)
                {
                    drawColor = paint.ResolveColor(drawColor, gridLineState);
                }

                StringAlignment textAlignment;
                textAlignment = this.alignment_;
                Rectangle textBounds;
                // For outside text a margin rectangle replaces the chart area and the alignment
                // flips, Near to Far and Far to Near, within that margin; Center alignment always
                // stays inside the chart.
                if ((this.style_ & CustomGridLineStyles.OutsideText) != 0 && this.alignment_ != StringAlignment.Center)
                {
                    Rectangle[] margins;
                    margins = scaleInfo.GetMarginsArray();
                    // Near and Far select different margins, and the index also depends on whether
                    // the axis is horizontal.
                    if (this.alignment_ == StringAlignment.Near)
                    {
                        textAlignment = StringAlignment.Far;
                        textBounds = isHoriz ? margins[3] : margins[0];
                    }
                    else
                    {
                        textAlignment = StringAlignment.Near;
                        textBounds = isHoriz ? margins[1] : margins[2];
                    }
                }
                else
                {
                    // Inside placement starts from the whole chart rectangle; only one dimension
                    // is later narrowed around the gridline.
                    textBounds = (Rectangle)scaleInfo.m_rcChart;
                }

                // Create drawing format and set its parameters
                DravoTec.WinForms.Internal.DrawText drawText;
                drawText = new DravoTec.WinForms.Internal.DrawText(drawColor, textAlignment, this.lineAlignment_, DravoTec.WinForms.Internal.DrawTextStyles.SingleLine, textAngle, true);

                // Create the string to print
                string text;
                // The axis is passed here, so the value is appended whenever ShowValue is set.
                text = this.BuildLabelText(axis);
                Size textSize;
                // SizeF.ToSize truncates the fractional part of the measured size.
                textSize = gx.MeasureString(text, textFont).ToSize();

                // outside label distance
                int outsideDistance;
                // Two logical units converted to physical units, trimmed from both ends of the
                // label band.
                outsideDistance = scaleInfo.LogicalToPhysical(2);

                // Calculate gridline text bounds
                if (isHoriz)
                {
                    // The band is twice the text height, centered on the line: point 200 and
                    // height 14 give X = 186 and Width = 28, covering 186 to 214. Height is used
                    // on horizontal axes too, because the rotated text's height runs along the
                    // axis.
                    textBounds.X = point - textSize.Height;
                    textBounds.Width = textSize.Height * 2;
                    // Trims outsideDistance from each end of the other dimension; for example, a
                    // band 300 high with a distance of 3 becomes 294 high.
                    textBounds.Inflate(0, -outsideDistance);
                }
                else
                {
                    // vertical axis
                    textBounds.Y = point - textSize.Height;
                    textBounds.Height = textSize.Height * 2;
                    // Same band logic along Y for a vertical axis, with the width trimmed instead.
                    textBounds.Inflate(-outsideDistance, 0);
                }

                // In detection mode the label area is filled with the detection brush instead of
                // drawing text, while CurrentObject still names this gridline.
                if (paint.m_bDetecting)
                {
                    if (isHoriz)
                    {
                        // The measured size is swapped for rotated labels so its width and height
                        // match the rotated text.
                        ChartHelpers.SwapDimensions(ref textSize);
                    }

                    Rectangle hitRect;
                    // On horizontal axes the two alignment arguments trade places for the same
                    // reason.
                    hitRect = ChartHelpers.AlignInRectangle(ref textBounds, ref textSize, isHoriz ? this.lineAlignment_ : textAlignment, isHoriz ? textAlignment : this.lineAlignment_, isHoriz, false);
                    gx.FillRectangle(paint.m_brushFill, hitRect);
                }
                else
                {
                    if (isHoriz)
                    {
                        // The bounds are swapped so DrawString lays out the rotated text in the
                        // rotated frame.
                        ChartHelpers.SwapDimensions(ref textBounds);
                    }

                    // Render the value text label
                    drawText.DrawString(gx, textFont, text, ref textBounds);
                }

                // Reached by both the detection and drawing paths; the DrawText object exists only
                // when a label is placed.
                drawText.Dispose();
            }

            // Cleared on every path that set it.
            gx.CurrentObject = null;
        }

        private void RepaintAll()
        {
            // Asks for all four sides and the locator. Setters whose change can alter the label's
            // size or move it between margins use this; Value, TextColor, LineAlignment and
            // ShowLine use the base Repaint. Without an ambient nothing happens.
            if (Ambient != null)
            {
                Ambient.Repaint(DravoTec.WinForms.Internal.RepaintFlags.Left | DravoTec.WinForms.Internal.RepaintFlags.Top | DravoTec.WinForms.Internal.RepaintFlags.Right | DravoTec.WinForms.Internal.RepaintFlags.Bottom | DravoTec.WinForms.Internal.RepaintFlags.Locator);
            }
        }

        /// <summary>
        /// Returns the one side whose margin an outside label uses, or no flags when the text is
        /// inside, centered or hidden; e.g. OutsideText with Near on a vertical axis yields Left,
        /// and Far on a horizontal axis yields Top.
        /// </summary>
        internal DravoTec.WinForms.Internal.RepaintFlags GetRepaintFlags(DravoTec.WinForms.Internal.ScaleInfoBase scaleInfo, Axis axis)
        {
            DravoTec.WinForms.Internal.RepaintFlags visualChange;
            visualChange = 0;
            if ((this.style_ & CustomGridLineStyles.OutsideText) == 0)
            {
                return visualChange;
            }
            if (this.alignment_ == StringAlignment.Center || (this.style_ & CustomGridLineStyles.HideText) != 0)
            {
                return visualChange;
            }
            bool isHoriz;
            isHoriz = axis.IsHorizontal(scaleInfo);
            switch (this.alignment_)
            {
            case StringAlignment.Near:
                if (isHoriz)
                {
                    visualChange = DravoTec.WinForms.Internal.RepaintFlags.Bottom;
                }
                else
                {
                    visualChange = DravoTec.WinForms.Internal.RepaintFlags.Left;
                }
                break;
            // Only Far reaches this branch, since Center has already returned.
            default:
                if (isHoriz)
                {
                    visualChange = DravoTec.WinForms.Internal.RepaintFlags.Top;
                }
                else
                {
                    visualChange = DravoTec.WinForms.Internal.RepaintFlags.Right;
                }
                break;
            }
            return visualChange;
        }

        #region DravoTec.WinForms.Internal.IHitTestElement Members

        HitType DravoTec.WinForms.Internal.IHitTestElement.HitType
        {
            get
            {
                return HitType.CustomGridlines;
            }
        }

        object DravoTec.WinForms.Internal.IHitTestElement.ContextData
        {
            get
            {
                return null;
            }
        }

        #endregion DravoTec.WinForms.Internal.IHitTestElement interface implementation

        /// <summary>
        /// Returns command menu for the object.
        /// </summary>
        int DravoTec.WinForms.Internal.IUIObject.GetCommandMenu()
        {
            // Syncs the ShowText command's checked state with the current flag before returning
            // the menu identifier.
            this.Ambient.GetCommand(CommandId.ShowText).Checked = this.ShowText;
            return 39;
        }

        void DravoTec.WinForms.Internal.IUIObject.OnCommandEvent(object sender, CommandsEventArgs e, ref bool bRefresh)
        {
            switch ((CommandId)e.nID)
            {
            case CommandId.TextColor:
                Color colText;
                colText = this.TextColor;
                // Only the RGB part comes from palette entry nID2; the current alpha is kept, so a
                // semi-transparent color stays semi-transparent.
                this.TextColor = Color.FromArgb((int)colText.A, this.Ambient.GetPaletteColor(e.nID2));
                break;
            case CommandId.Color:
                Color colLine;
                colLine = this.Color;
                this.Color = Color.FromArgb((int)colLine.A, this.Ambient.GetPaletteColor(e.nID2));
                break;
            case CommandId.Font:
                // bRefresh is handed on so the font chooser can set it.
                this.Font = ChartHelpers.ChooseFont(this.Font, ref bRefresh);
                break;
            case CommandId.ShowText:
                this.ShowText = !this.ShowText;
                break;
            default:
                // Unhandled commands set bContinue so another handler can process them.
                e.bContinue = true;
                break;
            }
        }

        string DravoTec.WinForms.Internal.IUIObject.GetString(DravoTec.WinForms.Internal.UIString id)
        {
            switch (id)
            {
            case DravoTec.WinForms.Internal.UIString.Caption:
                // A null axis yields only the text, without the formatted value.
                return this.BuildLabelText((Axis)null);
            case DravoTec.WinForms.Internal.UIString.Axis:
                if (this.axis_ != null)
                {
                    string axis;
                    axis = ((DravoTec.WinForms.Internal.IUIObject)this.axis_).GetString(DravoTec.WinForms.Internal.UIString.Axis);
                    // Invariant format "G,index,axisString": index 2 and axis string "X" give
                    // "G,2,X". With no axis assigned the switch breaks and null is returned.
                    return string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", 'G', this.m_index, axis);
                }

                break;
            }
            return null;
        }

        object DravoTec.WinForms.Internal.IUIObject.GetValue(DravoTec.WinForms.Internal.UIValue element)
        {
            switch (element)
            {
            case DravoTec.WinForms.Internal.UIValue.FillColor:
                return this.Color;
            case DravoTec.WinForms.Internal.UIValue.Link:
                // Reads the field rather than the property, so this can be null and does not
                // create a link.
                return this.link_;
            case DravoTec.WinForms.Internal.UIValue.TextColor:
                return this.TextColor;
            }
            return null;
        }

        bool DravoTec.WinForms.Internal.IUIObject.MouseTrack(int x, int y)
        {
            return false;
        }

        #region IHighlightObject

        bool IHighlightObject.IsHighlight(Chart chart, object hitPoint, DravoTec.WinForms.Internal.Highlight.HighlightEventArgs e)
        {
            // Every hit is accepted; the event args carry back a CustomGridLineResolver built for
            // the chart and this gridline.
            e.Resolver = new DravoTec.WinForms.Internal.Highlight.CustomGridLineResolver(chart, this);
            return true;
        }

        #endregion IHighlightObject

        /// <summary>
        /// Returns a string which represents the CustomGridLine
        /// </summary>
        public override string ToString()
        {
            // Null or empty text falls back to "Constant" plus the value in the current culture,
            // e.g. "Constant 12.5".
            if (!string.IsNullOrEmpty(this.text_))
            {
                return this.text_;
            }
            else
            {
                return string.Format(CultureInfo.CurrentCulture, "Constant {0}", this.value_);
            }
        }

        /// <summary>
        /// Gets the axis the custom gridline belongs to.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Axis Axis
        {
            get
            {
                return this.axis_;
            }
            // Assigned from inside the library; GetString depends on it for the Axis string.
            internal set
            {
                this.axis_ = value;
            }
        }

        /// <summary>
        /// Gets or sets the value of the custom gridline along its axis.
        /// </summary>
        [DefaultValue(0d)]
        [NotifyParentProperty(true)]
        public double Value
        {
            get
            {
                return this.value_;
            }
            set
            {
                this.value_ = value;
                // The base Repaint suffices here because a value change does not alter which
                // margin the label uses.
                this.Repaint();
            }
        }

        /// <summary>
        /// Gets or sets the extra drawing style, a combination of <see cref="CustomGridLineStyles" />.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public CustomGridLineStyles ExtraStyle
        {
            get
            {
                return this.style_;
            }

            set
            {
                // Replaces all bits at once, including those behind ShowText, ShowLine and
                // OutsideText.
                this.style_ = value;
                this.RepaintAll();
            }
        }

        /// <summary>
        /// Gets or sets the color the text is drawn with.
        /// </summary>
        [NotifyParentProperty(true)]
        public Color TextColor
        {
            get
            {
                return this.textColor_.Get(this.Ambient);
            }
            set
            {
                this.textColor_.Set(value);
                this.Repaint();
            }
        }

        /// <summary>
        /// Gets or sets the text to be displayed next to this gridline.
        /// </summary>
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string Text
        {
            get
            {
                return this.text_;
            }
            set
            {
                // The container is told about the new text under this index before the text is
                // replaced, so it can compare it with the old one.
                if (this.container_ != null)
                {
                    // The container receives m_index, so SetIndex must have run for the right
                    // entry to be updated.
                    this.container_.UpdateText(this.m_index, value);
                }
                this.text_ = value;
                this.RepaintAll();
            }
        }

        /// <summary>
        /// Gets the label of the gridline; its text, alignment and font are the gridline's own
        /// <see cref="Text" />, <see cref="Alignment" /> and <see cref="Font" />.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public CustomGridLine Title
        {
            get
            {
                // Returns the instance itself, so label settings reached through Title are the
                // gridline's own properties.
                return this;
            }
        }

        /// <summary>
        /// Gets or sets the alignment of the text which is drawn next to the custom gridline.
        /// </summary>
        /// <remarks>
        /// The alignment defines the horizontal position of the label along the custom gridline.
        /// </remarks>
        [NotifyParentProperty(true)]
        [DefaultValue(StringAlignment.Near)]
        public StringAlignment Alignment
        {
            get
            {
                return this.alignment_;
            }

            set
            {
                // For outside labels the alignment picks the margin, hence the full repaint.
                this.alignment_ = value;
                this.RepaintAll();
            }
        }

        /// <summary>
        /// Gets or sets the vertical text alignment for the custom gridline.
        /// </summary>
        /// <remarks>
        /// The alignment defines the vertical position of the label on the gridline (top, bottom, center).
        /// </remarks>
        [NotifyParentProperty(true)]
        [DefaultValue(StringAlignment.Near)]
        public StringAlignment LineAlignment
        {
            get
            {
                return this.lineAlignment_;
            }

            set
            {
                // Only moves the label within its current bounds, so the base Repaint is used.
                this.lineAlignment_ = value;
                this.Repaint();
            }
        }

        /// <summary>
        /// Gets or sets the label font.
        /// </summary>
        [NotifyParentProperty(true)]
        public Font Font
        {
            get
            {
                return this.font_.Get(this.Ambient);
            }

            set
            {
                this.font_.Set(value);
                // A font change alters the measured label size, hence the full repaint.
                this.RepaintAll();
            }
        }

        /// <summary>
        /// Gets the highlight of the custom gridline.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public ConditionalHighlightAttributes Highlight
        {
            get
            {
                return this.highlight_;
            }
        }

        /// <summary>
        /// Gets and sets whether to display the text.
        /// </summary>
        [DefaultValue(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ShowText
        {
            get
            {
                // True when the HideText bit is clear; the setter clears or sets only that bit and
                // leaves the others unchanged.
                return (this.style_ & CustomGridLineStyles.HideText) == 0;
            }
            set
            {
                if (value)
                {
                    this.style_ &= ~(CustomGridLineStyles.HideText);
                }
                else
                {
                    this.style_ |= (CustomGridLineStyles.HideText);
                }

                this.RepaintAll();
            }
        }

        /// <summary>
        /// Gets and sets whether to display the line.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(true)]
        public bool ShowLine
        {
            get
            {
                // Inverse of the HideLine bit; DrawLabel still obtains the label position when the
                // line is hidden.
                return (this.style_ & CustomGridLineStyles.HideLine) == 0;
            }
            set
            {
                if (value)
                {
                    this.style_ &= ~(CustomGridLineStyles.HideLine);
                }
                else
                {
                    this.style_ |= (CustomGridLineStyles.HideLine);
                }

                this.Repaint();
            }
        }

        /// <summary>
        /// Gets or sets whether the text is drawn outside the chart.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(false)]
        public bool OutsideText
        {
            get
            {
                // Besides moving the label into a margin, this bit changes what GetRepaintFlags
                // reports.
                return (this.style_ & CustomGridLineStyles.OutsideText) != 0;
            }
            set
            {
                if (value)
                {
                    this.style_ |= CustomGridLineStyles.OutsideText;
                }
                else
                {
                    this.style_ &= ~CustomGridLineStyles.OutsideText;
                }

                this.RepaintAll();
            }
        }

        /// <summary>
        /// Gets the link to a custom URL associated with this object.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public Link Link
        {
            get
            {
                // Created on first read with the current ambient, which must implement ILinkHost;
                // after that, SetAmbient reinitializes it.
                if (this.link_ == null)
                {
                    this.link_ = new Link(this, (DravoTec.WinForms.Internal.ILinkHost)this.Ambient, false);
                }
                return this.link_;
            }
        }

        /// <summary>
        /// For internal use only. Do not use this method in your code.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeFont()
        {
            // Following the ShouldSerialize naming pattern, the designer persists Font only when
            // it was set explicitly rather than taken from the ambient.
            return !this.font_.IsFromAmbient;
        }

        /// <summary>
        /// For internal use only. Do not use this method in your code.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeTextColor()
        {
            // Same rule for the text color: it is persisted only when not taken from the ambient.
            return !this.textColor_.IsFromAmbient;
        }

    }
}
