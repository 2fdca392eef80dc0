/*
 * Renders a spin box: a text input beside up and down button divs, laid out in a table inside a
 * wrapper div. It also writes a script line that creates the client-side object with the server's
 * range, value, decimal places and execution method. The constructor sets the default styles, size
 * and range once. RenderControl then sets the element IDs, the read-only state and the button
 * images on each render. The script method reaches the client through the IClientScriptControl
 * interface, using the same ClientID-based names. The properties only store values and check
 * nothing, so Value can lie outside Minimum..Maximum, and Minimum can exceed Maximum.
 */
namespace SysaVo.WebForms.Internal.UI
{
    using System;
    using System.Resources;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Globalization;
    using System.Web;
    using System.Web.Caching;
    using System.Web.Configuration;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.Util;

	using SysaVo.WebForms.Internal.Ajax;

    [ToolboxData("<{0}:NumericUpDown runat=server></{0}:NumericUpDown>")]
    [ToolboxItem(false)]
    public class NumericUpDown : WebControl, IClientScriptControl
    {
        #region Fields

        /// <summary>
        /// Names of embedded images. RenderControl turns them into URLs by passing them to
        /// AjaxUtils.GetWebResourceUrl with the control's runtime type.
        /// </summary>
        internal const String DownImageName = "SysaVo.WebForms.Internal.UI.NumericUpDownDown.png";
        internal const String UpImageName = "SysaVo.WebForms.Internal.UI.NumericUpDownUp.png";

        /// <summary>
        /// ButtonSize is the height of each button and its cell. TextBoxWidth is the width of the
        /// button divs and their cells. The two int sizes give the default control size: 31 + 18 =
        /// 49px wide and 18 + 4 = 22px high.
        /// </summary>
        private const String ButtonSize = "10px";
        private const String TextBoxWidth = "18px";
        private const Int32 NumericUpDownSize = 31;
        private const Int32 TextBoxSize = 18;

        /// <summary>
        /// These child controls are created once in the constructor and never added to Controls.
        /// RenderControl reconfigures and renders them directly, so whatever one render sets stays
        /// for the next.
        /// </summary>
        private HtmlGenericControl buttonUp;
        private HtmlGenericControl buttonDown;
        private HtmlInputText textBox;

        /// <summary>
        /// ShowInClient only affects the initialization script. When it is false, a
        /// set_visible(false) call is emitted.
        /// </summary>
        private Boolean showInClient = true;
        /// <summary>
        /// Value is decimal while the bounds are double. All four numbers reach the script
        /// formatted with the invariant culture.
        /// </summary>
        private Decimal value;
        private Double minimum;
        private Double maximum;
        private Boolean readOnly;
        private ExecutionMethod executionMethod;
        private Int32 decimalPlaces;
        private String displayClassName;
        private String displayContainerClassName;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="NumericUpDown"/> class.
        /// </summary>
        public NumericUpDown()
        {
            // The input has no border and fills its table cell. Autocomplete is off so the browser
            // does not offer earlier entries over the spinner.
            textBox = new HtmlInputText();
            textBox.Style.Add(HtmlTextWriterStyle.BorderWidth, "0px");
            textBox.Style.Add(HtmlTextWriterStyle.FontSize, "12px");
            textBox.Style.Add(HtmlTextWriterStyle.Color, "black");
            textBox.Style.Add(HtmlTextWriterStyle.Height, "100%");
            textBox.Style.Add(HtmlTextWriterStyle.Width, "100%");
            textBox.Style.Add(HtmlTextWriterStyle.TextAlign, "right");
            textBox.Attributes["autocomplete"] = "off";

            buttonUp = new HtmlGenericControl("div");
            buttonDown = new HtmlGenericControl("div");

            // The chained assignment gives both buttons the same inline style string. The Width
            // and Height settings below are added on top of it.
            this.buttonUp.Style.Value = buttonDown.Style.Value = "margin: 0 0 0 0;" +
                                        "border: 0 0 0 0";

			// Enabled is sent to the client as set_enabled(true or false).
			Enabled = true;

            // Defaults are a range of 0..100 with value 0. The input is read-only, so values
            // change only through the buttons unless ReadOnly is set to false.
            Minimum = 0;
            Maximum = 100;
            Value = 0;
            ReadOnly = true;
            this.buttonUp.Attributes.Add("class", "ELDEVEXRoot ELDEVEXNumericUpDownButton");
            this.buttonDown.Attributes.Add("class", "ELDEVEXRoot ELDEVEXNumericUpDownButton");
            this.buttonUp.Style[HtmlTextWriterStyle.Width] = this.buttonDown.Style[HtmlTextWriterStyle.Width] = TextBoxWidth;
            this.buttonUp.Style[HtmlTextWriterStyle.Height] = this.buttonDown.Style[HtmlTextWriterStyle.Height] = ButtonSize;

            Width = new Unit(NumericUpDownSize + TextBoxSize, UnitType.Pixel);
            Height = Unit.Parse((TextBoxSize + 4) + "px");
            ((IClientScriptControl)this).ExecutionMethod = ExecutionMethod.CallBack;
            CssClass = "ELDEVEXRoot ELDEVEXNumericUpDownStyle";
            DisplayContainerClassName = "ELDEVEXRoot ELDEVEXNumericUpDownTD";
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the show in client.
        /// </summary>
        /// <value>The show in client.</value>
        [PersistenceMode(PersistenceMode.Attribute)]
        public Boolean ShowInClient
        {
            get 
            { 
                return this.showInClient; 
            }
            set 
            {
                this.showInClient = value; 
            }
        }

        /// <summary>
        /// Gets or sets the minimum.
        /// </summary>
        /// <value>The minimum.</value>
        [PersistenceMode(PersistenceMode.Attribute)]
        public Double Minimum
        {
            get
            {
                return minimum;
            }
            set
            {
                minimum = value;
            }
        }

        /// <summary>
        /// Gets or sets the maximum.
        /// </summary>
        /// <value>The maximum.</value>
        [PersistenceMode(PersistenceMode.Attribute)]
        public Double Maximum
        {
            get
            {
                return maximum;
            }
            set
            {
                maximum = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the textbox is read only.
        /// </summary>
        /// <value><c>true</c> if read only; otherwise, <c>false</c>.</value>
        [PersistenceMode(PersistenceMode.Attribute)]
        public Boolean ReadOnly
        {
            get
            {
                return readOnly;
            }
            set
            {
                readOnly = value;
            }
        }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        [PersistenceMode(PersistenceMode.Attribute)]
        public Decimal Value
        {
            get
            {
                return value;
            }
            set
            {
                this.value = value;
            }
        }

        #region IClientScriptControl Members

        /// <summary>
        /// Gets or sets a value indicating how the page recieves updates from the server.
        /// </summary>
        /// <value>The execution method.</value>
        [PersistenceMode(PersistenceMode.Attribute)]
        public ExecutionMethod ExecutionMethod
        {
            get
            {
                return executionMethod;
            }
            set
            {
                executionMethod = value;
            }
        }

        #endregion

        /// <summary>
        /// Gets or sets the decimal places.
        /// </summary>
        /// <value>The decimal places.</value>
        [PersistenceMode(PersistenceMode.Attribute)]
        public Int32 DecimalPlaces
        {
            get
            {
                return decimalPlaces;
            }
            set
            {
                decimalPlaces = value;
            }
        }

        /// <summary>
        /// Gets or sets the display class name.
        /// </summary>
        /// <value>The display class name.</value>
        public String DisplayClassName
        {
            get
            {
                return displayClassName;
            }
            set
            {
                displayClassName = value;
            }
        }

        /// <summary>
        /// Gets or sets the display container class name.
        /// </summary>
        /// <value>The display container class name.</value>
        public String DisplayContainerClassName
        {
            get
            {
                return displayContainerClassName;
            }
            set
            {
                displayContainerClassName = value;
            }
        }

        #endregion

        #region Methods
        /// <summary>
        /// Renders the specified writer into the specified container.
        /// </summary>
        /// <param name="writer">The <see cref="T:System.Web.UI.HtmlTextWriter"></see> object that receives the control content.</param>
        public override void RenderControl(HtmlTextWriter writer)
        {
            // A hidden control writes nothing at all, not even the wrapper div or its IDs.
            if (!this.Visible)
            {
                return;
            }
            // The background images are resolved on every render from the embedded resources named
            // above.
            buttonUp.Style.Add(HtmlTextWriterStyle.BackgroundImage, String.Format("url({0})", AjaxUtils.GetWebResourceUrl(this.GetType(), UpImageName)));
            buttonDown.Style.Add(HtmlTextWriterStyle.BackgroundImage, String.Format("url({0})", AjaxUtils.GetWebResourceUrl(this.GetType(), DownImageName)));

            // A percentage width cannot have a pixel amount subtracted from it, so it falls back
            // to 145px, leaving 145 - 18 = 127px for the input. For other unit types only the
            // number is kept and is used as pixels. The default 49px gives an input 31px wide.
            Unit w = Width;
            if (w.Type == UnitType.Percentage)
                w = new Unit(145f);

            // Styles queued on the writer attach to the next begin tag, which is the wrapper div.
            foreach (String styles in this.Style.Keys)
            {
                writer.AddStyleAttribute(styles, Style[styles]);
            }

            textBox.Attributes.Add("class", this.DisplayClassName);

            // Value.ToString() uses the current culture, whereas the script uses the invariant
            // culture. For example, 1.5 shows as "1,5" under a comma-decimal culture.
            textBox.Value = this.Value.ToString();
            // The IDs are derived from ClientID with fixed suffixes, so they match the ClientID
            // passed as the first argument of the create call.
            textBox.ID = ClientID + "_numericValue";
            // The attribute is removed explicitly when ReadOnly is false. The input persists
            // across renders, so a readonly attribute set earlier would otherwise remain.
            if (ReadOnly)
                textBox.Attributes["readonly"] = "readonly";
            else
                textBox.Attributes.Remove("readonly");

            buttonUp.ID = ClientID + "_up";
            buttonDown.ID = ClientID + "_down";

            // Class, id and styles queued here also go onto the wrapper div, which opens after the
            // input width has been set.
            writer.AddAttribute(HtmlTextWriterAttribute.Class, CssClass);
            writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID);
            foreach (String styles in this.Style.Keys)
            {
                writer.AddStyleAttribute(styles, this.Style[styles]);
            }

            this.textBox.Style[HtmlTextWriterStyle.Width] = new Unit(w.Value - 18).ToString();
            writer.RenderBeginTag(HtmlTextWriterTag.Div);

            // The table has two rows. Row one holds the input cell, which spans both rows, and the
            // up button. Row two holds only the down button.
            writer.AddAttribute(HtmlTextWriterAttribute.Border, "0");
            writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
            writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
            writer.AddAttribute(HtmlTextWriterAttribute.Width, "100%");
            writer.RenderBeginTag(HtmlTextWriterTag.Table);

            writer.RenderBeginTag(HtmlTextWriterTag.Tr);

            writer.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor, "white");
            writer.AddAttribute(HtmlTextWriterAttribute.Class, DisplayContainerClassName);
            writer.AddAttribute(HtmlTextWriterAttribute.Rowspan, "2");
            writer.RenderBeginTag(HtmlTextWriterTag.Td);
            textBox.RenderControl(writer);
            writer.RenderEndTag();

            writer.AddAttribute(HtmlTextWriterAttribute.Height, ButtonSize);
            writer.AddAttribute(HtmlTextWriterAttribute.Width, TextBoxWidth);
            writer.RenderBeginTag(HtmlTextWriterTag.Td);
            buttonUp.RenderControl(writer);
            writer.RenderEndTag();

            writer.RenderEndTag();

            // Attributes added after the row opens apply to the next tag begun, which is the down
            // button's cell, not the row.
            writer.RenderBeginTag(HtmlTextWriterTag.Tr);
            writer.AddAttribute(HtmlTextWriterAttribute.Height, ButtonSize);
            writer.AddAttribute(HtmlTextWriterAttribute.Width, TextBoxWidth);
            writer.RenderBeginTag(HtmlTextWriterTag.Td);
            buttonDown.RenderControl(writer);
            writer.RenderEndTag();

            // Closes the second row, then the table, then the wrapper div, in that order.
            writer.RenderEndTag();

            writer.RenderEndTag();

            writer.RenderEndTag();
        }

        /// <summary>
        /// An explicit interface member, so it can only be called through IClientScriptControl.
        /// Arguments in order are: ClientID (also the prefix of the variable name), clientID, ID,
        /// updateClientID, the execution method as an integer, Minimum, Maximum, Value and
        /// DecimalPlaces. For example, ClientID "n1" with default values gives "var n1UpDown =
        /// SysaVo.Ajax.NumericUpDown.create('n1',...,0,100,0,0);".
        /// </summary>
        void IClientScriptControl.RenderInitializationScript(HtmlTextWriter writer, String clientID, String updateClientID)
        {
            writer.WriteLine(String.Format(CultureInfo.InvariantCulture, "var {0}UpDown = SysaVo.Ajax.NumericUpDown.create('{0}','{1}','{2}','{3}',{4},{5},{6},{7},{8});", this.ClientID, clientID, this.ID, updateClientID, (Int32)((IClientScriptControl)this).ExecutionMethod, Minimum, Maximum, Value, DecimalPlaces));

            // Boolean.ToString gives "True" or "False". Lowercasing it produces a JavaScript
            // literal.
            writer.WriteLine(String.Format("{0}UpDown.set_enabled({1});", ClientID, Enabled.ToString().ToLower()));
            // set_visible is written only when ShowInClient is false, so it always passes false.
            if (!ShowInClient)
            {
                writer.WriteLine(String.Format("{0}UpDown.set_visible({1});", ClientID, ShowInClient.ToString().ToLower()));
            }
        }

        #endregion
	}
}
