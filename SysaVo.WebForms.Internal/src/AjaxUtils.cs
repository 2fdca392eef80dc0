using System;
using System.Collections.Generic;
using System.Reflection;
using System.Web;
using System.Web.Handlers;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing;
using System.Globalization;
using System.Web.Script.Serialization;
using SysaVo.WebForms.Internal.Ajax;
using System.Web.UI.HtmlControls;
using System.Text;

#if USE_AJAX

namespace SysaVo.WebForms.Internal
{
	public static class AjaxUtils
	{
		private const string PreRenderMethodName = "PreRenderRecursiveInternal";

		private static MethodInfo PreRenderMethod;
		private static readonly object SyncRoot = new object();
		private static MethodInfo WebResourceUrlMethod;

		public static void RegisterViewStateField(Control control, string viewState)
		{
			string viewStateName = GetViewStateFieldName(control.ClientID);

			ScriptManager.RegisterHiddenField(control, viewStateName, viewState);
		}

		public static string GetViewStateFieldValue(Control control)
		{
			if (control.Page != null)
				return control.Page.Request.Form.Get(GetViewStateFieldName(control.ClientID));
			
			return null;
		}

		//pending actions
		public static void RegisterPendingActionsField(Control control, string pendingActions)
		{
			string fieldName = CreatePAFieldName(control.ClientID);

			ScriptManager.RegisterHiddenField(control, fieldName, pendingActions);
		}

		public static string GetPendingActionsFieldValue(Control control)
		{
			HttpRequest request = control.Page != null ? control.Page.Request : (HttpContext.Current != null ? HttpContext.Current.Request : null);

			return request != null ? request.Form.Get(CreatePAFieldName(control.ClientID)) : null;
		}

		[System.ComponentModel.Browsable(false)]
		public static string GetViewStateFieldName(string chartName)
		{
			return string.Format(CultureInfo.InvariantCulture, "__{0}_VIEWSTATE", chartName);
		}

		private static string CreatePAFieldName(string controlId)
		{
			return string.Format(CultureInfo.InvariantCulture, "{0}_PA", controlId);
		}

		public static void RenderInteractiveBehaviorHeader(HtmlTextWriter output, string controlId, IEnumerable<AjaxBehavior> behaviors, WebControl control)
		{
			output.NewLine = string.Empty;

			var attributes = control != null ? control.Attributes : null;
				
			output.WriteBeginTag("div");
				
			output.WriteAttribute("id", controlId + "_Container");
				
			var widthUsePixel = control == null || control.Width.Type == UnitType.Pixel;
			var heightUsePixel = control == null || control.Height.Type == UnitType.Pixel;
				
			var styleWidth = attributes != null ? attributes.CssStyle["width"] : null;
			var styleHeight = attributes != null ? attributes.CssStyle["height"] : null;

			output.WriteAttribute("class", "ELDEVEXRoot");

			if (attributes != null)
			{
				attributes.CssStyle[HtmlTextWriterStyle.Position] = "relative";
				attributes.CssStyle[HtmlTextWriterStyle.Left] = attributes.CssStyle[HtmlTextWriterStyle.Top] = "0px";
				attributes.CssStyle["height"] = control.Height.ToString(CultureInfo.InvariantCulture);
				attributes.CssStyle["width"] = control.Width.ToString(CultureInfo.InvariantCulture);

				attributes.Render(output);

				if (!widthUsePixel)
					attributes.CssStyle["width"] = styleWidth;

				if (!heightUsePixel)
					attributes.CssStyle["height"] = styleHeight;
			}
			else
			{
				output.WriteAttribute("style", "position:relative;left:0px;top:0px");
			}

			output.WriteLine('>');

			output.WriteBeginTag("div");
			
			output.WriteAttribute("id", controlId + "_CTC");

			if (!widthUsePixel || !heightUsePixel)
			{
				string divSize = "";

				if (!widthUsePixel)
					divSize += "width:100%;";

				if (!heightUsePixel)
					divSize += "height:100%;";

				output.WriteAttribute("style", divSize);
			}

			output.WriteLine('>');

			output.WriteBeginTag("span");

			output.WriteAttribute("id", controlId + "_Control");

			AjaxBehavior.Render(output, behaviors);

			output.WriteLine('>');
		}

		public delegate void SatelliteContainerEvent(HtmlTextWriter writer);

		public static void RenderInteractiveBehaviorFooter(HtmlTextWriter output)
		{
			RenderInteractiveBehaviorFooter(output, string.Empty, null);
		}

		public static void RenderInteractiveBehaviorFooter(HtmlTextWriter output, string controlID, SatelliteContainerEvent onSatelliteContainerCreated)
		{
			output.WriteEndTag("span");

			output.WriteLine();

			output.WriteEndTag("div");

			output.WriteLine();
			
			if (onSatelliteContainerCreated != null)
			{
				output.WriteBeginTag("div");
				output.WriteAttribute("id", controlID + "_Satellite");
				onSatelliteContainerCreated(output);
				output.WriteEndTag("div");
			}

			output.WriteEndTag("div");

			output.WriteLine();
		}

		public static void InvokePreRenderRecursive(Control control)
		{
			if (PreRenderMethod == null)
			{
				lock (SyncRoot)
				{
					if (PreRenderMethod == null)
						PreRenderMethod = typeof(Control).GetMethod(PreRenderMethodName, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
				}
			}

			PreRenderMethod.Invoke(control, null);
		}

		public static string GetFontDialogTemplate(Font font, string controlId, string context)
		{
			List<string> fontFamilies = new List<string>();

			try
			{
				foreach (FontFamily family in FontFamily.Families)
				{
					if (family.IsStyleAvailable(FontStyle.Bold | FontStyle.Italic | FontStyle.Underline) && family.IsStyleAvailable(FontStyle.Regular))
						fontFamilies.Add(family.Name);
				}
			}
			catch
			{
				fontFamilies.Add("Arial");
			}

			Ajax.FontInfo fontInfo = new Ajax.FontInfo();

			fontInfo.fontFamilies = fontFamilies.ToArray();
			fontInfo.family = font.Name;
			fontInfo.size = (int)font.Size;
			fontInfo.isBold = font.Bold;
			fontInfo.isItalic = font.Italic;
			fontInfo.isUnderline = font.Underline;
			fontInfo.controlId = controlId;
			fontInfo.context = context;

			JavaScriptSerializer serializer = new JavaScriptSerializer();
			string fontInfoJson = serializer.Serialize(fontInfo);

			TemplatedControlResponse response = new TemplatedControlResponse();
			response.initializationCode = string.Format("SysaVo.Ajax.FontDialog.initialize(this,{0})", fontInfoJson);

			using (var stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("Ajax.FontDialog.htm"))
			{
				byte[] buffer = new byte[stream.Length];
				stream.Read(buffer, 0, buffer.Length);
				stream.Close();
				response.markup = System.Text.Encoding.UTF8.GetString(buffer);
			}

			return serializer.Serialize(response);
		}

	    public static string GetJSInitCodeSnippetForGUIControl(string typeName)
	    {
	        switch (typeName)
	        {
	            case "Button":
	                return
	                    "{0}" + typeName +
	                    " = SysaVo.Ajax.ButtonControl.create('{0}','{1}','{2}','{3}',{4});";
	            case "CheckBox":
	            case "RadioButton":
	                return
	                    "var {0}" + typeName +
	                    " = SysaVo.Ajax.CheckButton.create('{0}','{1}','{2}','{3}',{4});";
	            case "TextBox":
	            case "DropDownList":
	                return
	                    "var {0}" + typeName + " = SysaVo.Ajax." + typeName + ".create('{0}','{1}','{2}','{3}',{4});";
	            default:
	                return string.Empty;
	        }
	    }

        public static string GetWebResourceUrl(Type type, string name)
        {
            if (WebResourceUrlMethod == null)
            {
                Type loaderType = typeof(AssemblyResourceLoader);

                WebResourceUrlMethod = loaderType.GetMethod("GetWebResourceUrl",
                                                  BindingFlags.NonPublic | BindingFlags.Static,
                                                  null, new[] {typeof (Type), typeof (string)}, null);
            }

            return (string)WebResourceUrlMethod.Invoke(null, new object[]{type,name});
        }
	}

	public class ELDEVEXContext
	{
		private const string CONTEXT = "ELDEVEX_CONTEXT";
		private WebResourceManager _webResourceManager;
		private Dictionary<int, CommandItem> _cachedCommands;
		private List<ISupportMVC> _registeredControls;
		private List<WebResourceManager.ResourceReference> _registeredReferences;
		private bool _forcedRender;

		public bool ForcedRender
		{
			get
			{
				return _forcedRender;
			}
			set
			{
				_forcedRender = value;
			}
		}

		public IEnumerable<WebResourceManager.ResourceReference> RegisteredReferences
		{
			get
			{
				return _registeredReferences;
			}
		}

		public ELDEVEXContext()
		{
			_registeredReferences = new List<WebResourceManager.ResourceReference>();
		}

		public static ELDEVEXContext Current
		{
			get
			{
				if (HttpContext.Current == null)
					return null;

				if (!HttpContext.Current.Items.Contains(CONTEXT))
					HttpContext.Current.Items.Add(CONTEXT, new ELDEVEXContext());

				return (ELDEVEXContext)HttpContext.Current.Items[CONTEXT];
			}
		}

		public void AddReferences(WebResourceManager.ResourceReference[] references)
		{
			if (references == null)
				return;

			_registeredReferences.AddRange(references);
		}

		public void RegisterControl(ISupportMVC control)
		{
		    if (!RegisteredControls.Contains(control))
				RegisteredControls.Add(control);
		}

		public WebResourceManager WebResourceManager
		{
			get
			{
				if (_webResourceManager == null)
					_webResourceManager = new WebResourceManager();

				return _webResourceManager;
			}
		}

		public List<ISupportMVC> RegisteredControls
		{
			get
			{
				if (_registeredControls == null)
					_registeredControls = new List<ISupportMVC>();

				return _registeredControls;
			}
		}

		public Dictionary<int, CommandItem> CachedCommands
		{
			get
			{
				if (_cachedCommands == null)
					_cachedCommands = new Dictionary<int, CommandItem>();

				return _cachedCommands;
			}
		}
	}
}

#endif
