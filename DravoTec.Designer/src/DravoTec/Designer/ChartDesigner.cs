using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using SysaVo.Designer;
using SysaVo.Wizard;

namespace DravoTec.Designer
{
    /// <summary>
    /// The chart's design-time core behind the platform designers: verbs and smart-tag actions
    /// (wizard, about box), the Gallery property, and the link the wizard handler works through.
    /// The chart is reached through its type by reflection, as the wizard is.
    /// </summary>
    internal class ChartDesigner : IDesignerWizardLink
    {
        /// <summary>
        /// The wizard page the verb and the smart tag open.
        /// </summary>
        const string WizardStartPage = "Gallery";

        private ComponentDesigner m_designer;
        private IComponent m_component;
        private DesignerWizardHandler m_wizardHandler;
        private DesignerVerbCollection m_verbs;
        private ISFXDesignerHostService m_designerHost;
        private MemoryStream m_crossTabProvider;

        public ComponentDesigner Designer
        {
            get { return m_designer; }
            set { m_designer = value; }
        }

        /// <summary>
        /// Set once the designer is initialized; the wizard handler starts preloading the wizard
        /// from here.
        /// </summary>
        public IComponent Component
        {
            get { return m_component; }
            set
            {
                m_component = value;
                m_wizardHandler = new DesignerWizardHandler(this);
                m_wizardHandler.Init();
                m_wizardHandler.StartInitWizardIfNeeded();
            }
        }

        public DesignerVerbCollection Verbs
        {
            get
            {
                if (m_verbs == null)
                {
                    m_verbs = new DesignerVerbCollection();
                    m_verbs.Add(new DesignerVerb("Wizard...", new EventHandler(OnWizardVerb)));
                    m_verbs.Add(new DesignerVerb("About...", new EventHandler(OnAboutVerb)));
                }
                return m_verbs;
            }
        }

        /// <summary>
        /// The platform designer's own lists, followed by the chart's smart-tag list.
        /// </summary>
        public DesignerActionListCollection GetActionLists(DesignerActionListCollection baseActionLists)
        {
            DesignerActionListCollection lists = new DesignerActionListCollection();
            if (baseActionLists != null)
                lists.AddRange(baseActionLists);
            lists.Add(new ChartActionList(this));
            return lists;
        }

        public void RefreshActionList()
        {
            DesignerActionUIService service = (DesignerActionUIService)GetService(typeof(DesignerActionUIService));
            if (service != null)
                service.Refresh(m_component);
        }

        /// <summary>
        /// The chart's GalleryAttributes, shown by the designer under the name Gallery.
        /// </summary>
        public object Gallery
        {
            get { return Utils.GetProperty(m_component, "GalleryAttributes"); }
            set { TypeDescriptor.GetProperties(m_component)["GalleryAttributes"].SetValue(m_component, value); }
        }

        public bool ShouldSerializeGallery()
        {
            MethodInfo method = m_component.GetType().GetMethod("ShouldSerializeGalleryAttributes", Type.EmptyTypes);
            return method != null && (bool)method.Invoke(m_component, null);
        }

        void OnWizardVerb(object sender, EventArgs e)
        {
            ShowWizard();
        }

        void OnAboutVerb(object sender, EventArgs e)
        {
            ShowAbout();
        }

        internal bool ShowWizard(string startPage = WizardStartPage)
        {
            return m_wizardHandler.OnWizard(startPage);
        }

        internal void ShowAbout()
        {
            // The host's licence reading goes through the product information of the chart's
            // assembly.
            ProductInfo.Instance.InitializeFromComponent(m_component.GetType());
            using (AboutBox about = new AboutBox(DesignerHost))
            {
                about.Init(m_component);
                about.ShowDialog();
            }
        }

        private object GetService(Type serviceType)
        {
            if (m_component == null || m_component.Site == null)
                return null;
            return m_component.Site.GetService(serviceType);
        }

        #region statics
        /// <summary>
        /// The platform part of the chart's namespace after the company name: "WinForms" for
        /// DravoTec.WinForms.Chart with the prefix "DravoTec.WinForms".
        /// </summary>
        internal static string ExtractComponentPlatform(string prefix, Type chartType)
        {
            string ns = chartType.Namespace;
            string company = prefix.Split('.')[0] + ".";
            if (ns.StartsWith(company, StringComparison.Ordinal))
                ns = ns.Substring(company.Length);
            int dot = ns.IndexOf('.');
            return dot < 0 ? ns : ns.Substring(0, dot);
        }

        /// <summary>
        /// The licence the control was granted (the License it holds), with the product licence
        /// interface its details are read through (ILicense when it has one).
        /// </summary>
        internal static void GetProductLicense(object control, out Type productLicenseType, out object productLicense)
        {
            productLicenseType = null;
            productLicense = null;
            for (Type type = control.GetType(); type != null && productLicense == null; type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    if (typeof(License).IsAssignableFrom(field.FieldType))
                    {
                        productLicense = field.GetValue(control);
                        if (productLicense != null)
                            break;
                    }
                }
            }
            if (productLicense != null)
            {
                productLicenseType = productLicense.GetType().GetInterface("ILicense");
                if (productLicenseType == null)
                    productLicenseType = productLicense.GetType();
            }
        }
        #endregion

        #region IDesignerWizardLink
        /// <summary>
        /// The chart's namespace, e.g. "DravoTec.WinForms"; it names the wizard assembly and its
        /// configuration.
        /// </summary>
        public string Prefix
        {
            get { return m_component.GetType().Namespace; }
        }

        /// <summary>
        /// Extensions the wizard attached to the chart join the designer's container, so they are
        /// serialized with the form.
        /// </summary>
        public void RefreshExtensions()
        {
            IDesignerHost host = (IDesignerHost)GetService(typeof(IDesignerHost));
            IEnumerable extensions = Utils.GetProperty(m_component, "Extensions") as IEnumerable;
            if (host == null || extensions == null)
                return;
            foreach (object extension in extensions)
            {
                IComponent component = extension as IComponent;
                if (component != null && component.Site == null)
                    host.Container.Add(component);
            }
        }

        public object GetDataSource(bool isWinForms)
        {
            return Utils.GetProperty(m_component, "DataSource");
        }

        public void SetDataSource(IComponent component, bool isWinForms, string componentPlatform, object dataSource)
        {
            PropertyDescriptor property = TypeDescriptor.GetProperties(component)["DataSource"];
            if (property != null)
                property.SetValue(component, dataSource);
        }

        /// <summary>
        /// Creates an object the chart's persistence asks for (CreateSerializedObjectEventArgs) as
        /// a component of the designer, so it is sited on the form.
        /// </summary>
        public void CreateObjectDelegate(object sender, EventArgs args)
        {
            IDesignerHost host = (IDesignerHost)GetService(typeof(IDesignerHost));
            PropertyInfo typeProperty = args.GetType().GetProperty("Type");
            PropertyInfo objectProperty = args.GetType().GetProperty("Object");
            if (host == null || typeProperty == null || objectProperty == null)
                return;
            Type type = (Type)typeProperty.GetValue(args, null);
            if (typeof(IComponent).IsAssignableFrom(type))
                objectProperty.SetValue(args, host.CreateComponent(type), null);
        }

        /// <summary>
        /// The chart's state in its binary form (Export(Stream)), rewound for reading.
        /// </summary>
        public MemoryStream SaveComponent(IComponent component, Type chartType)
        {
            MemoryStream stream = new MemoryStream();
            chartType.GetMethod("Export", new Type[] { typeof(Stream) }).Invoke(component, new object[] { stream });
            stream.Seek(0, SeekOrigin.Begin);
            return stream;
        }

        public void LoadComponent(IComponent component, Type chartType, MemoryStream stream)
        {
            chartType.GetMethod("Import", new Type[] { typeof(Stream) }).Invoke(component, new object[] { stream });
        }

        public MemoryStream GetCrossTabProvider()
        {
            return m_crossTabProvider;
        }

        public void SetCrossTabProvider(MemoryStream serializedProvider, bool isWinForms, object dataSource, string componentPlatform)
        {
            m_crossTabProvider = serializedProvider;
            SetDataSource(m_component, isWinForms, componentPlatform, dataSource);
        }

        /// <summary>
        /// The host's design service when it offers one, otherwise the empty host.
        /// </summary>
        public ISFXDesignerHostService DesignerHost
        {
            get
            {
                if (m_designerHost == null)
                {
                    m_designerHost = (ISFXDesignerHostService)GetService(typeof(ISFXDesignerHostService));
                    if (m_designerHost == null)
                        m_designerHost = new ELDEVEXDesignerHostEmpty();
                }
                return m_designerHost;
            }
        }

        /// <summary>
        /// The wizard previews the design-time chart itself.
        /// </summary>
        public IComponent PreviewComponent
        {
            get { return m_component; }
        }

        public IComponent DesignTimeComponent
        {
            get { return m_component; }
        }

        /// <summary>
        /// Empty: a desktop chart's rectangle is taken from the control.
        /// </summary>
        public Rectangle ComponentBounds
        {
            get { return Rectangle.Empty; }
        }

        /// <summary>
        /// No external preview form: the wizard previews in its own window.
        /// </summary>
        public Form PreviewForm
        {
            get { return null; }
        }

        public bool OnComponentChanging(PropertyDescriptor propertyDescriptor, out IComponentChangeService service)
        {
            service = (IComponentChangeService)GetService(typeof(IComponentChangeService));
            try
            {
                if (service != null)
                    service.OnComponentChanging(m_component, propertyDescriptor);
            }
            catch (CheckoutException)
            {
                return false;
            }
            return true;
        }

        public void ShowError(Exception e)
        {
            IUIService ui = (IUIService)GetService(typeof(IUIService));
            if (ui != null)
                ui.ShowError(e);
            else
                MessageBox.Show(e.Message, "Chart Designer", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        #endregion

        /// <summary>
        /// The chart's smart tag: the wizard and the about box.
        /// </summary>
        class ChartActionList : DesignerActionList
        {
            private ChartDesigner m_chartDesigner;

            public ChartActionList(ChartDesigner chartDesigner) : base(chartDesigner.Component)
            {
                m_chartDesigner = chartDesigner;
            }

            public void RunWizard()
            {
                m_chartDesigner.ShowWizard();
            }

            public void ShowAbout()
            {
                m_chartDesigner.ShowAbout();
            }

            public override DesignerActionItemCollection GetSortedActionItems()
            {
                DesignerActionItemCollection items = new DesignerActionItemCollection();
                items.Add(new DesignerActionMethodItem(this, "RunWizard", "Run Wizard...", true));
                items.Add(new DesignerActionMethodItem(this, "ShowAbout", "About...", true));
                return items;
            }
        }
    }
}
