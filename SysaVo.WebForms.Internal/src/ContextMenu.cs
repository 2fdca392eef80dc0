/*
 * Builds a drop-down menu that hosts one menu control, created by reflection from a "type,
 * assembly" name. Create (from a menu item) and PrepareLayout (from Command) both first
 * instantiate the control through AddContextMenuControl, then make it current through
 * SetMenuControl, which resets it, loads MenuContext and places it in the inner panel. Instances
 * are cached per menu by type name, while found assemblies are cached in a static dictionary
 * shared by every menu. The static Render methods walk a control tree and write client-side
 * initialization script for each visible control not already handled on the client.
 */
namespace SysaVo.WebForms.Internal
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Reflection;
    using System.Web.UI;
    using System.Web.UI.WebControls;

    public class ContextMenu : DropDownForm
    {
        private const int DefaultFixedSize = 20;
        private object owner;
        private ICommand command = null;
        /// <summary>
        /// Holds -1 until FixedSize is assigned.
        /// </summary>
        private int fixedSize = -1;
        /// <summary>
        /// Keyed by the type name exactly as passed in, before resolution, so each distinct name
        /// yields at most one control instance per menu.
        /// </summary>
        private Dictionary<string, IMenuControl> controlsMap;
        /// <summary>
        /// Shared across all menus and threads, keyed by assembly simple name, and created once in
        /// the static constructor.
        /// </summary>
        private static ThreadSafeDictionary<string, Assembly> loadedAssemblies;
        /// <summary>
        /// Added to the form's own controls in the constructor, and the Controls property returns
        /// this panel's collection, so anything added through Controls lands inside it.
        /// </summary>
        private Panel controlContainer;
        private IMenuControl menuControl;
        private string title;
        private object context;

        public ContextMenu(object owner)
        {
            this.owner = owner;
            this.controlsMap = new Dictionary<string, IMenuControl>();
            this.controlContainer = new Panel();
            base.Controls.Add(this.controlContainer);
        }

        /// <summary>
        /// Does nothing for an empty name or one already in controlsMap, so repeated calls for the
        /// same name keep the first instance.
        /// </summary>
        private void AddContextMenuControl(string controlTypeName, IContextMenuItem menuItem)
        {
            if (string.IsNullOrEmpty(controlTypeName))
            {
                return;
            }

            if (this.controlsMap.ContainsKey(controlTypeName))
            {
                return;
            }

            string resolvedTypeName = AssemblyAuthorizer.ResolveControlType(controlTypeName);
            // Splits the resolved name on commas, for example "Ns.Foo, Bar" gives "Ns.Foo" as the
            // type and " Bar", trimmed to "Bar", as the assembly.
            string[] details = resolvedTypeName.Split(new char[] { ',' });
            details[1] = details[1].Trim();
            Assembly asm = null;

            if (loadedAssemblies.ContainsKey(details[1]))
            {
                asm = loadedAssemblies[details[1]];
            }
            else
            {
                // Only assemblies already loaded in the AppDomain are searched, and the first
                // whose simple name matches is cached.
                Assembly[] assems = AppDomain.CurrentDomain.GetAssemblies();

                for (int i = 0; i < assems.Length; i++)
                {
                    Assembly tmpAsm = assems[i];

                    if (tmpAsm.GetName().Name == details[1])
                    {
                        asm = tmpAsm;
                        loadedAssemblies[details[1]] = asm;
                        break;
                    }
                }
            }

            Type cType = asm.GetType(details[0]);
            IMenuControl menuControl = (IMenuControl)Activator.CreateInstance(cType);

            if (menuControl != null)
            {                                
                // The menu is assigned before InitializeComponent runs, and Owner only after it.
                menuControl.ContextMenu = this;
                menuControl.InitializeComponent();
                menuControl.Owner = owner;

                if (menuItem != null)
                {
                    // SetMenuControl assigns CommandId again afterwards, so this value is replaced
                    // by the ID passed there.
                    menuControl.CommandId = menuItem.ID;
                }

                this.controlsMap.Add(controlTypeName, menuControl);
            }
        }        

        public object MenuContext
        {
            get { return this.context; }
            set { context = value; }
        }

        public ICommand Command
        {
            get { return this.command; }
            set { this.command = value; }
        }

        public int FixedSize
        {
            get
            {
                return fixedSize;
            }
            set
            {
                fixedSize = value;
            }
        }

        public ControlCollection Controls
        {
            get
            {
                return this.controlContainer.Controls;
            }
        }

        public IMenuControl MenuControl
        {
            get { return this.menuControl; }
        }

        public string Title
        {
            get { return this.title; }
            set { this.title = value; }
        }

        private bool HasTitle
        {
            get
            {
                return !string.IsNullOrEmpty(Title);
            }
        }

        public bool HasControls
        {
            get { return this.controlsMap.Count > 0; }
        }

        /// <summary>
        /// True only when a command exists, names a control type, and has no sub items.
        /// </summary>
        public bool DisplaySubControlOnly
        {
            get
            {
                if (this.Command == null)
                {
                    return false;
                }

                if (string.IsNullOrEmpty(this.Command.ControlTypeName))
                {
                    return false;
                }

                return !this.Command.HasMenuSubItems;
            }
        }

        /// <summary>
        /// Requires Command to be set; no menu item is passed, so the control's CommandId comes
        /// from Command.ID.
        /// </summary>
        private void BuildContextMenu()
        {
            this.AddContextMenuControl(this.Command.ControlTypeName, null);
            this.SetMenuControl(this.Command.ControlTypeName, this.Command.ID, null);
        }
                        
        /// <summary>
        /// The name must already be in controlsMap, so AddContextMenuControl has to run first for
        /// it. Reset runs before the item, ID and context are applied.
        /// </summary>
        private void SetMenuControl(string controlTypeName, int commandId, IContextMenuItem menuItem)
        {
            this.menuControl = this.controlsMap[controlTypeName];
            this.menuControl.Reset();    
            this.menuControl.MenuItem = menuItem;
            this.menuControl.CommandId = commandId;
            this.menuControl.LoadContext(this.MenuContext);

            // Adds the control to the inner panel through the Controls property.
            this.Controls.Add((Control)(object)this.menuControl);
        }

        private void SetContextMenuItem(IContextMenuItem menuItem)
        {
            this.SetMenuControl(menuItem.ControlTypeName, menuItem.ID, menuItem);
        }

        public void PrepareLayout()
        {
            this.BuildContextMenu();
        }

        /// <summary>
        /// MenuContext falls back to the owning control when no command context is given.
        /// </summary>
        internal static ContextMenu Create(object control, IContextMenuItem menuItem, ICommandContext context)
        {
            ContextMenu menu = new ContextMenu(control);
            menu.MenuContext = context != null ? context : control;

            menu.AddContextMenuControl(menuItem.ControlTypeName, menuItem);
            menu.SetContextMenuItem(menuItem);

            return menu;
        }
        
        public sealed class RenderControlScriptParams
        {
            /// <summary>
            /// Starts with an empty list and dictionary, so no control is skipped as client-side
            /// and every control uses the HttpHandler method.
            /// </summary>
            public RenderControlScriptParams(HtmlTextWriter writer, string richControlID, string guiLogicTypeName) 
                : this (writer, richControlID, guiLogicTypeName, new List<System.Web.UI.Control>(), 
                    new Dictionary<Control, Ajax.ExecutionMethod>())
            {
            }

            public RenderControlScriptParams(HtmlTextWriter writer, string richControlID, string guiLogicTypeName, List<Control> clientSideControls, Dictionary<Control, Ajax.ExecutionMethod> methodsForControl)
            {
                this.Writer = writer;
                // The richControlID argument is kept as ChartID.
                this.ChartID = richControlID;
                this.GuiLogicTypeName = guiLogicTypeName;
                this.ClientSideControls = clientSideControls;
                this.MethodsForControl = methodsForControl;
            }

            public string ChartID { get; private set; }
            public System.Web.UI.HtmlTextWriter Writer { get; private set; }
            public string GuiLogicTypeName { get; private set; }
            public List<Control> ClientSideControls { get; private set; }
            public Dictionary<Control, Ajax.ExecutionMethod> MethodsForControl { get; private set; }
        }

        /// <summary>
        /// Visits only direct children; deeper levels are reached through
        /// RenderInitializationScript's own recursion.
        /// </summary>
        public static void RenderChildrenInitializationScript(RenderControlScriptParams parameters, System.Web.UI.Control control)
        {
            foreach (Control item in control.Controls)
            {
                RenderInitializationScript(parameters, item);
            }
        }

		/// <summary>
		/// Controls listed as client-side and invisible controls are skipped with their whole
		/// subtree.
		/// </summary>
		public static void RenderInitializationScript(RenderControlScriptParams parameters, System.Web.UI.Control control)
		{	        
            if (parameters.ClientSideControls.Contains(control))
            {
                return;
            }
			if (!control.Visible)
            {
                return;
            }

            IClientScriptControl clientControl = control as IClientScriptControl;

            // A control that renders its own script is not recursed into; its children are left to
            // it.
            if (clientControl != null)
            {
                clientControl.RenderInitializationScript(parameters.Writer, parameters.ChartID, parameters.GuiLogicTypeName);
                return;
            }

            Ajax.ExecutionMethod method;
            // Controls without an entry in MethodsForControl default to HttpHandler.
            if (!parameters.MethodsForControl.TryGetValue(control, out method))
            {
                method = Ajax.ExecutionMethod.HttpHandler;
            }

            // The snippet is looked up by the control's short type name, without namespace.
            string initClientScript = AjaxUtils.GetJSInitCodeSnippetForGUIControl(control.GetType().Name);

            // With no snippet for this type, the control itself writes nothing and its children
            // are tried instead.
            if (string.IsNullOrEmpty(initClientScript))
            {
                RenderChildrenInitializationScript(parameters, control);
                return;
            }

            // The format arguments fill placeholders 0 to 4 with ClientID, ChartID, ID,
            // GuiLogicTypeName and the execution method as an integer.
            parameters.Writer.WriteLine(string.Format(CultureInfo.InvariantCulture, initClientScript,
                 control.ClientID, parameters.ChartID, control.ID, parameters.GuiLogicTypeName, (int)method));
		}

        /// <summary>
        /// Creates the shared assembly cache once, before any instance or static member is used.
        /// </summary>
        static ContextMenu()
        {
            loadedAssemblies = new ThreadSafeDictionary<string, Assembly>();
        }
    }
}
