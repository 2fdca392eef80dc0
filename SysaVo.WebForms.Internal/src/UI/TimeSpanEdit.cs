/*
 * A time-span editor control that shows its value in a text box with up and down buttons beside
 * it. Value and its bounds are held as double milliseconds, and the TimeSpan properties convert on
 * each get and set. Changing MinValue or MaxValue checks the new bound against the other one and
 * pulls Value inside the range. RenderControl writes the markup itself as a table. The interface
 * method emits the script that creates the client-side editor with the same milliseconds. GetValue
 * and SetValue read and write a value as a whole-millisecond string.
 */
using System;
using SysaVo.WebForms.Internal.UI;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.ComponentModel;
using SysaVo.WebForms.Internal;
using System.Security.Permissions;
using SysaVo.WebForms.Internal.Ajax;

namespace SysaVo.WebForms.Internal.UI
{
    [ToolboxData("<{0}:TimeSpanEdit runat=server></{0}:TimeSpanEdit>")]
    public class TimeSpanEdit : WebControl, IClientScriptControl
    {
        /// <summary>
        /// These children are never added to Controls. RenderControl configures them and renders
        /// them directly.
        /// </summary>
        HtmlGenericControl ctlUp, ctlDown;
        HtmlInputText ctlText;

        /// <summary>
        /// Milliseconds as double. Value, MinValue and MaxValue convert with
        /// TimeSpan.FromMilliseconds and TotalMilliseconds.
        /// </summary>
        double value;
        double minValue;
        double maxValue;
        bool readOnly;
        string value_format_string;
        string base_ValueText_CssClass;
        string base_ValueTextContainer_CssClass;
        ExecutionMethod executionMethod;

        const string ButtonWidth = "18px";
        const string ButtonHeight = "10px";

        public TimeSpanEdit()
        {
            ctlText = new HtmlInputText();
            ctlText.Style.Add(HtmlTextWriterStyle.BorderWidth, "0px");
            ctlText.Style.Add(HtmlTextWriterStyle.FontSize, "12px");
            ctlText.Style.Add(HtmlTextWriterStyle.Color, "black");
            ctlText.Style.Add(HtmlTextWriterStyle.Width, "100%");
            ctlText.Style.Add(HtmlTextWriterStyle.Height, "100%");
            ctlText.Style.Add(HtmlTextWriterStyle.TextAlign, "right");
            ctlText.Attributes["autocomplete"] = "off";

            ctlUp = new HtmlGenericControl("div");
            ctlDown = new HtmlGenericControl("div");
            ctlDown.Style.Value = ctlUp.Style.Value = "margin: 0 0 0 0;border: 0 0 0 0";

            this.Enabled = true;
            // The default range is 0 to 1000 days. While maxValue is still 0, MinValue = Zero
            // passes its check because Zero is not greater than zero.
            this.MinValue = TimeSpan.Zero;
            this.MaxValue = new TimeSpan(1000, 0, 0, 0);
            this.Value = TimeSpan.Zero;
            this.ReadOnly = true;
            this.Width = new Unit(100, UnitType.Percentage);
            this.Height = Unit.Parse("22px");
            // Passed unchanged to the client create call inside double quotes.
            this.Format = "d 'days' h:m:s";

            ctlUp.Attributes.Add("class", "ELDEVEXRoot ELDEVEXNumericUpDownButton");
            ctlDown.Attributes.Add("class", "ELDEVEXRoot ELDEVEXNumericUpDownButton");
            ctlUp.Style[HtmlTextWriterStyle.Width] = ctlDown.Style[HtmlTextWriterStyle.Width] = TimeSpanEdit.ButtonWidth;
            ctlUp.Style[HtmlTextWriterStyle.Height] = ctlDown.Style[HtmlTextWriterStyle.Height] = TimeSpanEdit.ButtonHeight;

            ((IClientScriptControl)this).ExecutionMethod = SysaVo.WebForms.Internal.Ajax.ExecutionMethod.CallBack;
            DisplayContainerClassName = "ELDEVEXRoot ELDEVEXTimeSpanEditTD";
            CssClass = "ELDEVEXRoot ELDEVEXNumericUpDownStyle";
        }

        [PersistenceMode(PersistenceMode.Attribute)]
        public bool ReadOnly
        {
            get { return readOnly; }
            set { readOnly = value; }
        }

        [PersistenceMode(PersistenceMode.Attribute)]
        public TimeSpan Value
        {
            get { return TimeSpan.FromMilliseconds(value); }
            // No range check here. Only the MinValue and MaxValue setters clamp Value.
            set { this.value = value.TotalMilliseconds; }
        }

        [PersistenceMode(PersistenceMode.Attribute)]
        public TimeSpan MinValue
        {
            get { return TimeSpan.FromMilliseconds(minValue); }
            set
            {
                // Example: with the default maximum of 1000 days, setting MinValue to 2000 days
                // throws. To widen both bounds upward, set MaxValue first. With Value at 0 and
                // MinValue set to 1 hour, Value becomes 1 hour.
                if (value > this.MaxValue)
                    throw new ArgumentException();
                else if ((this.Value < value))
                    this.Value = value;
                this.minValue = value.TotalMilliseconds;
            }
        }

        [PersistenceMode(PersistenceMode.Attribute)]
        public TimeSpan MaxValue
        {
            get { return TimeSpan.FromMilliseconds(maxValue); }
            set
            {
                // Example: with Value at 5 minutes, setting MaxValue to 2 minutes moves Value to 2
                // minutes. A new MaxValue below MinValue throws ArgumentException.
                if (value < this.MinValue)
                    throw new ArgumentException();
                else if (this.Value > value)
                    this.Value = value;
                this.maxValue = value.TotalMilliseconds;
            }
        }

        [PersistenceMode(PersistenceMode.Attribute)]
        public string Format
        {
            get { return value_format_string; }
            set { value_format_string = value; }
        }

        public string DisplayClassName
        {
            get { return base_ValueText_CssClass; }
            set { base_ValueText_CssClass = value; }
        }

        public string DisplayContainerClassName
        {
            get { return base_ValueTextContainer_CssClass; }
            set { base_ValueTextContainer_CssClass = value; }
        }

        [PersistenceMode(PersistenceMode.Attribute)]
        public ExecutionMethod ExecutionMethod
        {
            get { return executionMethod; }
            set { executionMethod = value; }
        }

        public override void RenderControl(HtmlTextWriter writer)
        {
            // A hidden control writes nothing at all, not even its child elements.
            if (!this.Visible)
            {
                return;
            }
            ctlUp.Style.Add(HtmlTextWriterStyle.BackgroundImage, String.Format("url({0})", AjaxUtils.GetWebResourceUrl(this.GetType(), "SysaVo.WebForms.Internal.UI.NumericUpDownUp.png")));
            ctlDown.Style.Add(HtmlTextWriterStyle.BackgroundImage, String.Format("url({0})", AjaxUtils.GetWebResourceUrl(this.GetType(), "SysaVo.WebForms.Internal.UI.NumericUpDownDown.png")));
            ctlText.Attributes.Add("class", this.DisplayClassName);
            // The element IDs come from ClientID with "_value", "_up" and "_down" appended. For a
            // ClientID of "ctl1" the text box is "ctl1_value".
            ctlText.ID = this.ClientID + "_value";
            if (this.ReadOnly)
                ctlText.Attributes["readonly"] = "readonly";
            else
                ctlText.Attributes.Remove("readonly");
            ctlUp.ID = this.ClientID + "_up";
            ctlDown.ID = this.ClientID + "_down";

            // Layout: an outer div holds a full-width table. The first row has the text cell and
            // the up button, and the second row has the down button.
            writer.AddAttribute(HtmlTextWriterAttribute.Class, this.CssClass);
            writer.AddAttribute(HtmlTextWriterAttribute.Id, this.ClientID);
            writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Width.ToString());
            writer.AddStyleAttribute(HtmlTextWriterStyle.Height, Height.ToString());
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            writer.AddAttribute(HtmlTextWriterAttribute.Border, "0");
            writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
            writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
            writer.AddAttribute(HtmlTextWriterAttribute.Width, "100%");
            writer.RenderBeginTag(HtmlTextWriterTag.Table);
            writer.RenderBeginTag(HtmlTextWriterTag.Tr);
            writer.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor, "white");
            writer.AddAttribute(HtmlTextWriterAttribute.Class, this.DisplayContainerClassName);
            writer.AddAttribute(HtmlTextWriterAttribute.Height, "10px");
            // Spans both rows so the text box sits beside the two stacked 10px button cells.
            writer.AddAttribute(HtmlTextWriterAttribute.Rowspan, "2");
            writer.RenderBeginTag(HtmlTextWriterTag.Td);
            ctlText.RenderControl(writer);
            writer.RenderEndTag();
            writer.AddAttribute(HtmlTextWriterAttribute.Height, "10px");
            writer.AddAttribute(HtmlTextWriterAttribute.Width, TimeSpanEdit.ButtonWidth);
            writer.RenderBeginTag(HtmlTextWriterTag.Td);
            ctlUp.RenderControl(writer);
            writer.RenderEndTag();
            writer.RenderEndTag();
            writer.RenderBeginTag(HtmlTextWriterTag.Tr);
            writer.AddAttribute(HtmlTextWriterAttribute.Height, "10px");
            writer.AddAttribute(HtmlTextWriterAttribute.Width, TimeSpanEdit.ButtonWidth);
            writer.RenderBeginTag(HtmlTextWriterTag.Td);
            ctlDown.RenderControl(writer);
            writer.RenderEndTag();
            writer.RenderEndTag();
            writer.RenderEndTag();
            writer.RenderEndTag();
        }

        void IClientScriptControl.RenderInitializationScript(HtmlTextWriter writer, string clientController, string containerTypeName)
        {
            // Example: ClientID "ctl1" produces a variable named ctl1TimeSpanEdit. The range,
            // value and format are passed in milliseconds, so the default maximum is written as
            // 86400000000.
            writer.WriteLine(String.Format(
                "var {0}TimeSpanEdit = SysaVo.Ajax.TimeSpanEdit.create('{0}','{1}','{2}','{3}',{4},{5},{6},{7},\"{8}\");",
                this.ClientID,
                clientController,
                this.ID,
                containerTypeName,
                (int)((IClientScriptControl)this).ExecutionMethod,
                this.minValue,
                this.maxValue,
                this.value,
                this.Format
            ));
            // Boolean.ToString gives "True" or "False", so it is lowercased to form a valid script
            // literal.
            writer.WriteLine(String.Format("{0}TimeSpanEdit.set_enabled({1});", this.ClientID, this.Enabled.ToString().ToLower()));
        }

        public static TimeSpan GetValue(ContextMenuControlState state)
        {
            // state.value must hold a whole number of milliseconds, such as "90000" for 90
            // seconds. Any other text makes Int64.Parse throw.
            long value = Int64.Parse(state.value);
            return TimeSpan.FromMilliseconds(value);
        }

        public static void SetValue(ContextMenuControlState state, TimeSpan value)
        {
            // TotalMilliseconds is a double, so it is cut to whole milliseconds before being
            // written, which is the form Int64.Parse in GetValue expects.
            state.value = ((long)value.TotalMilliseconds).ToString();
        }
    }
}
