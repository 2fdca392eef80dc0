/*
 * Renders a date-time input as a div holding a one-row table: a text box next to a 15-pixel
 * calendar icon div. It then writes a script line that builds the client-side picker bound to
 * those two elements. RenderControl creates the text box and icon div and stores them in fields,
 * and RenderInitializationScript later reads their ClientIDs, so it must run after a visible
 * render. The value goes to the client as milliseconds since 1970-01-01, and the format goes as a
 * JSON string. Static helpers read and rewrite the picker's JSON state held in a
 * ContextMenuControlState's value string.
 */
namespace SysaVo.WebForms.Internal.UI
{
    using System;
    using System.Web.UI.WebControls;
    using System.Web.UI;
    using System.Globalization;
    using System.Web.UI.HtmlControls;
    using System.ComponentModel;
    using System.Web.Compilation;
    using System.Web.Script.Serialization;
    using SysaVo.WebForms.Internal.Ajax;

    [ToolboxItem(false)]
    public class DateTimePicker : WebControl, INamingContainer, IClientScriptControl
    {
        /// <summary>
        /// Embedded resource name that AjaxUtils.GetWebResourceUrl turns into a URL, used as the
        /// calendar div's background image.
        /// </summary>
        internal const string CalendarIconResource = "SysaVo.WebForms.Internal.UI.Calendar.png";

        /// <summary>
        /// {0} is both the JavaScript variable name and the first argument, so the ClientID must be
        /// a valid identifier. {4}, {5} and {6} are unquoted because they are an integer, an
        /// already quoted JSON string and a number.
        /// </summary>
        private const string c_javaScript = "var {0} = SysaVo.Ajax.DateTimePicker.create('{0}','{1}','{2}','{3}',{4},{5},{6},'{7}','{8}');";
        private const string DefaultFormatWithDateAndTime = "MM/dd/yyyy hh:mm:ss tt";
        private TextBox m_textBoxDisplay;
        private HtmlGenericControl m_calendar;
        private DateTime m_value;
        private string m_customFormat;
        private string m_displayClassName;
        private ExecutionMethod m_executionMethod;
        #region overrides

        public DateTimePicker()
        {
            // The default value is the server's local current time, taken when the control is
            // constructed.
            this.Value = DateTime.Now;

            //we default to a format with date and time.
            this.CustomFormat = DefaultFormatWithDateAndTime;

            this.ExecutionMethod = ExecutionMethod.HttpHandler;
        }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        public DateTime Value
        {
            set
            {
                this.m_value = value;
            }
            get
            {
                return m_value;
            }
        }

        /// <summary>
        /// Gets or sets the format used to display the value of the DateTimePicker.
        /// </summary>
        /// <value>The format used to display the value of the DateTimePicker.</value>
        public string CustomFormat
        {
            set
            {
                m_customFormat = value;
            }
            get
            {
                return m_customFormat;
            }
        }
        /// <summary>
        /// Gets or sets the CSS for the display texbox.
        /// </summary>
        /// <value>CSS for the display texbox.</value>
        public string DisplayClassName
        {
            set
            {
                m_displayClassName = value;
            }
            get
            {
                return m_displayClassName;
            }
        }

        public override void RenderControl(HtmlTextWriter writer)
        {
            if (!this.Visible)
            {
                return;
            }
            // Builds a second format string. With ClientID "ctl1" this gives "ctl1_{0}", so the
            // child IDs become "ctl1_m_textBoxDisplay" and "ctl1__calendar".
            string controlId = string.Format("{0}_{{0}}", this.ClientID);

            // The children are rebuilt on each render and never added to Controls. The width
            // leaves 15 pixels for the icon, so a Width of 200 gives a 185px text box.
            m_textBoxDisplay = new TextBox()
            {
                ID = string.Format(controlId, "m_textBoxDisplay"),
                Width = new Unit(this.Width.Value - 15, UnitType.Pixel), Height = new Unit(100.0, UnitType.Percentage)
            };
            // Stops the browser offering previously typed entries in the text box.
            this.m_textBoxDisplay.Attributes["autocomplete"] = "off";
            this.m_textBoxDisplay.CssClass = this.DisplayClassName;

            this.m_calendar = new HtmlGenericControl("div")
            {
                ID = string.Format(controlId, "_calendar"),
            };
            this.m_calendar.Style.Add(HtmlTextWriterStyle.Width, "15px");
            this.m_calendar.Style.Add(HtmlTextWriterStyle.Height, "15px");
            this.m_calendar.Style.Add(HtmlTextWriterStyle.BackgroundImage, AjaxUtils.GetWebResourceUrl(typeof(DateTimePicker), CalendarIconResource));

            // The outer div carries this control's ClientID and size; the same ID is the first
            // argument of the client script.
            writer.AddAttribute(HtmlTextWriterAttribute.Id, this.ClientID);
            writer.AddStyleAttribute(HtmlTextWriterStyle.Width, this.Width.ToString());
            writer.AddStyleAttribute(HtmlTextWriterStyle.Height, this.Height.ToString());
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            writer.AddAttribute(HtmlTextWriterAttribute.Border, "0");
            writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
            writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
            writer.AddAttribute(HtmlTextWriterAttribute.Width, "100%");
            writer.RenderBeginTag(HtmlTextWriterTag.Table);
            writer.RenderBeginTag(HtmlTextWriterTag.Tr);
            writer.RenderBeginTag(HtmlTextWriterTag.Td);
            this.m_textBoxDisplay.RenderControl(writer);
            writer.RenderEndTag();//Td
            writer.RenderBeginTag(HtmlTextWriterTag.Td);
            this.m_calendar.RenderControl(writer);
            writer.RenderEndTag();//Td
            writer.RenderEndTag();//Tr
            writer.RenderEndTag();//Table
            writer.RenderEndTag();//Div
        }
        protected override HtmlTextWriterTag TagKey
        {
            get { return HtmlTextWriterTag.Div; }
        }
        /// <summary>
        /// Counts milliseconds since 1970-01-01 from raw ticks, ignoring DateTime.Kind. For
        /// example, 1970-01-01 00:00:01.5 is 15,000,000 ticks, and 15,000,000 / 10,000 gives 1500.
        /// Integer division drops sub-millisecond ticks, and dates before 1970 give negative
        /// values.
        /// </summary>
        private static long ToMsTimestamp(DateTime date)
        {
            return (date.Ticks - new DateTime(1970, 1, 1).Ticks) / TimeSpan.TicksPerMillisecond;
        }

        /// <summary>
        /// Inverse of ToMsTimestamp: 1500 gives 15,000,000 ticks after 1970-01-01, which is
        /// 00:00:01.5. The result's Kind is Unspecified.
        /// </summary>
        private static DateTime FromMsTimestamp(long timestamp)
        {
            return new DateTime(timestamp * TimeSpan.TicksPerMillisecond + new DateTime(1970, 1, 1).Ticks);
        }
        #endregion
        #region IClientScriptControl
        /// <summary>
        /// Gets or sets the execution type of the client behavior defined in the control.
        /// </summary>
        /// <value></value>
        public ExecutionMethod ExecutionMethod
        {
            get
            {
                return m_executionMethod;                
            }
            set
            {
                m_executionMethod = value;
            }
        }

        /// <summary>
        /// Renders the script inside the client-side behavior defined with the control.
        ///   </summary>
        /// <param name="writer">The <see cref="T:System.Web.UI.HtmlTextWriter"></see> object that writes the script.</param>
        /// <param name="richControlId">Client ID of the control.</param>
        /// <param name="containerTypeName">Container for the custom control object.</param>
        public void RenderInitializationScript(HtmlTextWriter writer, string richControlId, string containerTypeName)
        {
            // The enum reaches the client as its integer value.
            int executionMethod = (int)ExecutionMethod;
            // Invariant culture keeps the number a plain JavaScript literal whatever the current
            // culture is.
            string timestamp = ToMsTimestamp(Value).ToString(CultureInfo.InvariantCulture);
            // Serializing yields a double-quoted, escaped string literal, which is why {5} has no
            // quotes around it in the template.
            string quotedStringCustomFormat = new JavaScriptSerializer().Serialize(CustomFormat);
            // Precondition: RenderControl must already have run on a visible control. Otherwise
            // m_textBoxDisplay and m_calendar are null and reading ClientID throws.
            string clientTextBoxid = this.m_textBoxDisplay.ClientID;
            string clientHtmlControlId = this.m_calendar.ClientID;
            writer.WriteLine(string.Format(c_javaScript, this.ClientID, richControlId, this.ID, containerTypeName, executionMethod, quotedStringCustomFormat, timestamp, clientTextBoxid, clientHtmlControlId));
            // Enabled.ToString() gives "True" or "False", and lowering it makes a JavaScript
            // boolean literal.
            writer.WriteLine(string.Format("{0}.set_enabled({1});",this.ClientID, Enabled.ToString().ToLower()));
        }
        #endregion
        #region static helpers
        /// <summary>
        /// Reads the picker's JSON state and converts its milliseconds back to a DateTime. The JSON
        /// keys must match DateTimePickerState's field names.
        /// </summary>
        public static DateTime GetValue(ContextMenuControlState state)
        {
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            DateTimePickerState dateTimePickerState = serializer.Deserialize<DateTimePickerState>(state.value);

            return FromMsTimestamp(dateTimePickerState.milliseconds);
        }
        /// <summary>
        /// Deserializes, changes and reserializes the state, so the stored format is kept and only
        /// the milliseconds change. Keys other than the two fields are not carried over.
        /// </summary>
        public static void SetValue(ContextMenuControlState state, DateTime value)
        {
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            DateTimePickerState dateTimePickerState = serializer.Deserialize<DateTimePickerState>(state.value);
            dateTimePickerState.milliseconds = ToMsTimestamp(value);
            state.value = serializer.Serialize(dateTimePickerState);
        }
        /// <summary>
        /// Same round trip as SetValue, replacing only the format.
        /// </summary>
        public static void SetFormat(ContextMenuControlState state, string format)
        {
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            DateTimePickerState dateTimePickerState = serializer.Deserialize<DateTimePickerState>(state.value);
            dateTimePickerState.format = format;
            state.value = serializer.Serialize(dateTimePickerState);
        }
        
        /// <summary>
        /// Helper class to serialize the state of the DateTimePicker
        /// </summary>
        private sealed class DateTimePickerState
        {
            /// <summary>
            /// These field names are the JSON keys. The milliseconds field holds a ToMsTimestamp
            /// value, and the format field holds the display pattern.
            /// </summary>
            public long milliseconds;
            public string format;
        }
        #endregion
    }
}
