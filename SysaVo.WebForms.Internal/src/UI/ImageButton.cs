/*
 * Renders an empty, sized div with fixed CSS classes and writes a script line that creates the
 * client-side image button for it, passing the image URL and the X and Y positions. The div's id
 * and the script's first argument are the same ClientID, which links the markup to the client
 * object. The script object is stored in a variable named ClientID plus "ImageButton", and its
 * enabled state is set right after creation.
 */
namespace SysaVo.WebForms.Internal.UI
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Security.Permissions;
    using SysaVo.WebForms.Internal.Ajax;

    /// <summary>
    /// Displays an image on the screen and handles
    /// the click event of the user.
    /// </summary>
    [ToolboxData("<{0}:ImageButton runat=server></{0}:ImageButton>"), ToolboxItem(false)]
    public class ImageButton : WebControl, IClientScriptControl
    {
        /// <summary>
        /// Both class names go into the root div's single class attribute.
        /// </summary>
        private const string c_rootCssClass = "ELDEVEXRoot ELDEVEXImageButton";
        private ExecutionMethod m_executionMethod;
        private string m_url;
        private int m_positionX;
        private int m_positionY;
        #region ImageButton Properties

        [PersistenceMode(PersistenceMode.Attribute)]
        public ExecutionMethod ExecutionMethod
        {
            get { return m_executionMethod; }
            set { m_executionMethod = value; }
        }

        /// <summary>
        /// Gets or sets the URL.
        /// </summary>
        /// <value>The URL.</value>
        [PersistenceMode(PersistenceMode.Attribute)]
        public string Url
        {
            get
            {
                return this.m_url;
            }
            set
            {
                this.m_url = value;
            }
        }

        /// <summary>
        /// Gets or sets the X position for the image.
        /// </summary>
        /// <value>The X position.</value>
        [PersistenceMode(PersistenceMode.Attribute)]
        public int PositionX
        {
            get
            {
                return this.m_positionX;
            }
            set
            {
                this.m_positionX = value;
            }
        }

        /// <summary>
        /// The Y position for the image.
        /// </summary>
        /// <value>The Y position.</value>
        [PersistenceMode(PersistenceMode.Attribute)]
        public int PositionY
        {
            get
            {
                return this.m_positionY;
            }
            set
            {
                this.m_positionY = value;
            }
        }

        /// <summary>
        /// Only Enabled is set here. ExecutionMethod stays at the enum's default value, and Url
        /// stays null unless assigned.
        /// </summary>
        public ImageButton()
        {
            this.Enabled = true;


        }

        #endregion

        /// <summary>
        /// Renders nothing when the control is not visible; otherwise it writes a div with no
        /// content, carrying only the id, classes and size.
        /// </summary>
        public override void RenderControl(HtmlTextWriter writer)
        {
            if (!this.Visible)
            {
                return;
            }
            writer.AddAttribute(HtmlTextWriterAttribute.Id, this.ClientID);
            writer.AddAttribute(HtmlTextWriterAttribute.Class, c_rootCssClass);
            writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Width.ToString());
            writer.AddStyleAttribute(HtmlTextWriterStyle.Height, Height.ToString());//set the initial size.
            writer.RenderBeginTag(HtmlTextWriterTag.Div);

            writer.RenderEndTag();

        }

        void IClientScriptControl.RenderInitializationScript(HtmlTextWriter writer, string richControlId, string containerTypeName)
        {
            // Url is written between single quotes, the positions as bare numbers and the
            // execution method as its integer value. Because the method is an explicit interface
            // implementation, it can only be called through IClientScriptControl.
            writer.WriteLine("var {0}ImageButton = SysaVo.Ajax.ImageButton.create('{0}','{1}','{2}','{3}', {4}, '{5}', {6},{7});", ClientID, richControlId, ID, containerTypeName, (int)((IClientScriptControl)this).ExecutionMethod, Url, PositionX, PositionY);
            // Lowercasing Enabled's "True" or "False" gives a JavaScript boolean literal.
            writer.WriteLine("{0}ImageButton.set_enabled({1});", ClientID, Enabled.ToString().ToLower());
        }

    }
}
