/*
 * An abstract drop-down button that renders as a div with fixed default dimensions. Initialize
 * builds its inner markup: a relatively positioned container holding an absolutely positioned
 * value area and an arrow area. The value area is filled by the subclass through
 * FillCurrentValueContainer, and the arrow shows an embedded image. Client script output is
 * delegated to the subclass's RenderInitializationScript.
 */
using System;
using SysaVo.WebForms.Internal.UI;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using SysaVo.WebForms.Internal;
using SysaVo.WebForms.Internal.Ajax;

namespace SysaVo.WebForms.Internal.UI
{
    public abstract class DropDownButtonBase : WebControl, IClientScriptControl
    {
        internal const string DropdownImageResourceName = "SysaVo.WebForms.Internal.UI.DropdownImage.png";

        private bool alwaysPaintBorderAndArrow;
        private ExecutionMethod executionMethod;

        protected abstract void RenderInitializationScript(HtmlTextWriter writer, string richControlId, string containerTypeName);
        /// <summary>
        /// Initialize calls this on the value box before the box is attached to its container, so a
        /// subclass can add its current-value content while the box is still detached.
        /// </summary>
        protected abstract void FillCurrentValueContainer(HtmlGenericControl currentValueContainer);

        public DropDownButtonBase()
        {
            this.ExecutionMethod = SysaVo.WebForms.Internal.Ajax.ExecutionMethod.CallBack;
            base.Width = new Unit(44, UnitType.Pixel);
            base.Height = new Unit(23, UnitType.Pixel);
            this.AlwaysPaintBorderAndArrow = true;
        }

        /// <summary>
        /// The setter discards what is assigned. Height therefore stays at the 23px the constructor
        /// writes through base.Height.
        /// </summary>
        public override Unit Height
        {
            get { return base.Height; }
            set { }
        }

        protected override HtmlTextWriterTag TagKey
        {
            get { return HtmlTextWriterTag.Div; }
        }

        [DefaultValue(true)]
        public bool AlwaysPaintBorderAndArrow
        {
            get { return this.alwaysPaintBorderAndArrow; }
            set { this.alwaysPaintBorderAndArrow = value; }
        }

        public ExecutionMethod ExecutionMethod
        {
            get { return executionMethod; }
            set { executionMethod = value; }
        }

        #region IClientScriptControl Members

        /// <summary>
        /// Explicit interface member that forwards to the protected abstract overload, so each
        /// subclass writes its own startup script.
        /// </summary>
        void IClientScriptControl.RenderInitializationScript(HtmlTextWriter writer, string richControlId, string containerTypeName)
        {
            RenderInitializationScript(writer, richControlId, containerTypeName);
        }

        #endregion

        public virtual void Initialize()
        {
            String cssClass;

            // The default of true selects the bordered class. False leaves the border and arrow
            // styling to the plain button class.
            if (this.AlwaysPaintBorderAndArrow)
                cssClass = "ELDEVEXRoot ELDEVEXDropDownButtonBorder";
            else
                cssClass = "ELDEVEXRoot ELDEVEXDropDownButton";
            Attributes.Add("class", cssClass);


            HtmlGenericControl containerControl = new HtmlGenericControl("div");
            containerControl.Style.Add("position", "relative");
            containerControl.Style.Add("width", "100%");
            containerControl.Style.Add("height", "100%");
            // Child IDs are built from ID, so ID must be set before Initialize runs. A null ID
            // concatenates as empty, giving "_container".
            containerControl.ID = this.ID + "_container";

            this.Controls.Add(containerControl);

            // 24px is kept back for the arrow and its margins. At the default 44px width the value
            // box is 20px wide. Width.Value is read as pixels whatever its unit type.
            int containerWidth = (int)this.Width.Value - 24;
            HtmlGenericControl valueContainerControl = new HtmlGenericControl("div");
            valueContainerControl.ID = this.ID + "_valueContainer";
            valueContainerControl.Style.Add("position", "absolute");
            valueContainerControl.Style.Add("left", "5px");
            valueContainerControl.Style.Add("top", "4px");
            valueContainerControl.Style.Add("width", String.Format("{0}px", containerWidth));
            valueContainerControl.Style.Add("height", "14px");

            this.FillCurrentValueContainer(valueContainerControl);
            containerControl.Controls.Add(valueContainerControl);

            HtmlGenericControl arrowContainerControl = new HtmlGenericControl("div");
            arrowContainerControl.ID = this.ID + "_arrowContainer";
            arrowContainerControl.Style.Add("position", "absolute");
            arrowContainerControl.Style.Add("right", "4px");
            arrowContainerControl.Style.Add("top", "3px");
            arrowContainerControl.Style.Add("width", "9px");
            arrowContainerControl.Style.Add("height", "14px");
            arrowContainerControl.Style.Add("background-image", AjaxUtils.GetWebResourceUrl(typeof(DropDownButtonBase), DropdownImageResourceName));

            containerControl.Controls.Add(arrowContainerControl);
        }
    }
}
