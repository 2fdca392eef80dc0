/*
 * Drives a modal configuration wizard for a design-time component. The wizard is created lazily,
 * either cast straight to IWizard or, if that load fails, wrapped in a proxy that uses reflection.
 * It is given a serialized copy of the preview component and its data source, shown anchored to
 * the active window, and its edited stream is loaded back into the component. OnWizard wraps
 * ShowWizard in component-change notifications and refreshes the designer's extensions and action
 * list on success. m_wizardMutex serializes access to the shared wizard, and a Windows Forms timer
 * disposes it after a quiet period so it is recreated on next use. Init must run first, because
 * every path that shows, pre-loads or disposes the wizard starts or stops the timer it creates.
 */
using System;
using System.Drawing;
using System.ComponentModel.Design;
using SysaVo.Wizard;
using System.ComponentModel;
using System.IO;
using System.Threading;
using SysaVo.Designer;
using System.Reflection;
using System.Windows.Forms;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace DravoTec.Designer
{
    internal class DesignerWizardHandler
    {
        /// <summary>
        /// Exposes a raw window handle as an IWin32Window so it can be passed as the owner of the
        /// wizard's modal dialog. The handle is captured at construction and never refreshed.
        /// </summary>
        sealed class WindowHandleWrapper : IWin32Window
        {
            private IntPtr m_hwnd;
            public WindowHandleWrapper(IntPtr handle)
            {
                m_hwnd = handle;
            }
            #region IWin32Window Members
            public IntPtr Handle
            {
                get { return m_hwnd; }
            }
            #endregion
        }
        /// <summary>
        /// Implements IWizard over an object whose type is known only at run time, forwarding each
        /// property and method by name through reflection. If the wrapped object is null or lacks a
        /// member, GetPropertyValue yields null, a write is skipped, and a method proxy returns
        /// without invoking. Methods that return a value then give null or false.
        /// </summary>
        sealed class WizardProxy : IWizard
        {
            private readonly object m_wizard;
            public WizardProxy(object wizard)
            {
                m_wizard = wizard;
            }

            #region common
            public object Wizard
            {
                get { return m_wizard; }
            }
            /// <summary>
            /// A non-null wrapped object is cast to IDisposable, so it must implement that
            /// interface. A null one is left alone.
            /// </summary>
            public void Dispose()
            {
                if (m_wizard != null)
                    ((IDisposable)m_wizard).Dispose();
            }
            #endregion

            #region property proxy
            public object ComponentDesigner
            {
                get
                {
                    return GetPropertyValue("ComponentDesigner");
                }
                set
                {
                    SetPropertyValue("ComponentDesigner", value);
                }
            }

            public object FinalState
            {
                get { return GetPropertyValue("FinalState"); }
            }

            public string InitDataString
            {
                get
                {
                    object value = GetPropertyValue("InitDataString");
                    return (string)value;
                }
                set
                {
                    SetPropertyValue("InitDataString", value);
                }
            }

            /// <summary>
            /// A missing property reads as null and is mapped to false instead of being unboxed.
            /// </summary>
            public bool UsingCrossTab
            {
                get
                {
                    object value = GetPropertyValue("UsingCrossTab");
                    if (value == null)
                        return false;
                    return (bool)value;
                }
                set
                {
                    SetPropertyValue("UsingCrossTab", value);
                }
            }

            public object DataSource
            {
                get
                {
                    return GetPropertyValue("DataSource");
                }
                set
                {
                    SetPropertyValue("DataSource", value);
                }
            }

            public IComponent DesignTimeComponent
            {
                get { return (IComponent)GetPropertyValue("DesignTimeComponent"); }
                set { SetPropertyValue("DesignTimeComponent", value); }
            }

            public string ComponentPlatform
            {
                get { return (string)GetPropertyValue("ComponentPlatform"); }
                set { SetPropertyValue("ComponentPlatform", value); }
            }

            /// <summary>
            /// Write-only: the wizard receives the rectangle, but the proxy offers no way to read
            /// it back.
            /// </summary>
            public Rectangle ComponentRectangle
            {
                set { SetPropertyValue("ComponentRectangle", value); }
            }

            public Point Location
            {
                get { return (Point)GetPropertyValue("Location"); }
                set { SetPropertyValue("Location", value); }
            }

            public string StartNodeName
            {
                get { return (string)GetPropertyValue("StartNodeName"); }
                set { SetPropertyValue("StartNodeName", value); }
            }
            #endregion

            #region method proxy
            public void Initialize(Form externalPreviewForm)
            {
                const string methodName = "Initialize";
                // The parameter type list picks the overload taking exactly one Form. Without an
                // exact match GetMethod returns null and the call is skipped.
                MethodInfo mi = GetMethod(methodName, new Type[] { typeof(Form) });
                if (mi == null)
                    return;
                object[] args = new object[1];
                args[0] = externalPreviewForm;
                mi.Invoke(m_wizard, args);
            }
            public bool RaiseComponentChanged(bool accepted)
            {
                const string methodName = "RaiseComponentChanged";
                MethodInfo mi = GetMethod(methodName, new Type[] { typeof(bool) });
                if (mi == null)
                    return false;
                object[] args = new object[1];
                args[0] = accepted;
                // Unboxes the wizard's return value, so the wrapped method must return a bool.
                return (bool)mi.Invoke(m_wizard, args);
            }
            public void SetPrefix(string prefix)
            {
                const string methodName = "SetPrefix";
                MethodInfo mi = GetMethod(methodName, new Type[] { typeof(string) });
                if (mi == null)
                    return;
                object[] args = new object[1];
                args[0] = prefix;
                mi.Invoke(m_wizard, args);
            }
            public void SetExtensions(string[] extensionNames)
            {
                const string methodName = "SetExtensions";
                MethodInfo mi = GetMethod(methodName, new Type[] { typeof(string[]) });
                if (mi == null)
                    return;
                object[] args = new object[1];
                args[0] = extensionNames;
                mi.Invoke(m_wizard, args);
            }

            public void LoadConfigFile(string configXml, Assembly wizardXmlAssembly)
            {
                const string methodName = "LoadConfigFile";
                MethodInfo mi = GetMethod(methodName, new Type[] { typeof(string), typeof(Assembly) });
                if (mi == null)
                    return;
                object[] args = new object[2];
                args[0] = configXml;
                args[1] = wizardXmlAssembly;
                mi.Invoke(m_wizard, args);
            }

            public void LoadPreview(MemoryStream stream, System.EventHandler createObjectDelegate)
            {
                const string methodName = "LoadPreview";
                MethodInfo mi = GetMethod(methodName, new Type[] { typeof(MemoryStream), typeof(EventHandler) });
                if (mi == null)
                    return;
                object[] args = new object[2];
                args[0] = stream;
                args[1] = createObjectDelegate;
                mi.Invoke(m_wizard, args);
            }

            public void UnLoadPreview()
            {
                // Type.EmptyTypes selects the parameterless overload.
                MethodInfo mi = GetMethod("UnLoadPreview", Type.EmptyTypes);
                if (mi == null)
                    return;
                mi.Invoke(m_wizard, null);
            }

            public MemoryStream GetPreviewStream(bool accepted)
            {
                const string methodName = "GetPreviewStream";
                MethodInfo mi = GetMethod(methodName, new Type[] { typeof(bool) });
                if (mi == null)
                    return null;
                object[] args = new object[1];
                args[0] = accepted;
                return (MemoryStream)mi.Invoke(m_wizard, args);
            }

            public bool ShowModal(IWin32Window owner)
            {
                const string methodName = "ShowModal";
                MethodInfo mi = GetMethod(methodName, new Type[] { typeof(IWin32Window) });
                if (mi == null)
                    return false;
                // Returns false when no ShowModal(IWin32Window) exists. ShowWizard then passes
                // false on to GetPreviewStream and RaiseComponentChanged, as if the dialog had
                // been cancelled.
                return (bool)mi.Invoke(m_wizard, new object[] { owner });
            }

            public MemoryStream SaveCrossTabProvider(bool accepted)
            {
                const string methodName = "SaveCrossTabProvider";
                MethodInfo mi = GetMethod(methodName, new Type[] { typeof(bool) });
                if (mi == null)
                    return null;
                object[] args = new object[1];
                args[0] = accepted;
                return (MemoryStream)mi.Invoke(m_wizard, args);
            }

            public void LoadCrossTabProvider(Stream stream)
            {
                const string methodName = "LoadCrossTabProvider";
                MethodInfo mi = GetMethod(methodName, new Type[] { typeof(Stream) });
                if (mi == null)
                    return;
                object[] args = new object[1];
                args[0] = stream;
                mi.Invoke(m_wizard, args);
            }
            
            public void ReloadCurrentPage()
            {
                MethodInfo mi = GetMethod("ReloadCurrentPage", Type.EmptyTypes);
                if (mi != null)
                    mi.Invoke(m_wizard, null);
            }

            public void CloseComponentPreview()
            {
                MethodInfo mi = GetMethod("CloseComponentPreview", Type.EmptyTypes);
                if (mi != null)
                    mi.Invoke(m_wizard, null);
            }

            public ISFXDesignerHostService ELDEVEXDesignerHost
            {
                get
                {
                    return (ISFXDesignerHostService)GetPropertyValue("ELDEVEXDesignerHost");
                }
                set
                {
                    SetPropertyValue("ELDEVEXDesignerHost", value);
                }
            }
            #endregion

            #region helper
            /// <summary>
            /// Looks up a public method whose parameter types match exactly. It returns null when
            /// there is no wrapped object or no such method, and every method proxy treats that as
            /// nothing to do.
            /// </summary>
            private MethodInfo GetMethod(string method, Type[] types)
            {
                if (m_wizard == null)
                    return null;
                return m_wizard.GetType().GetMethod(method, types);
            }
            private object GetPropertyValue(string property)
            {
                if (m_wizard == null)
                    return null;
                PropertyInfo pi = m_wizard.GetType().GetProperty(property);
                if (pi != null)
                    return pi.GetValue(m_wizard, null);
                return null;
            }
            private void SetPropertyValue(string property, object value)
            {
                if (m_wizard == null)
                    return;
                PropertyInfo pi = m_wizard.GetType().GetProperty(property);
                if (pi != null)
                    pi.SetValue(m_wizard, value, null);
            }
            #endregion
        }
        // Member Variables
        private IWizard m_wizard;
        /// <summary>
        /// Guards creation, use and disposal of m_wizard, which are reached from the UI thread, the
        /// background init thread and the release timer.
        /// </summary>
        private object m_wizardMutex = new object();
        /// <summary>
        /// Disposes the wizard when it fires. It is stopped while the wizard is shown and restarted
        /// afterwards, so the instance is released only after a quiet interval.
        /// </summary>
        private System.Windows.Forms.Timer m_releaseWizardTimer;
        private IDesignerWizardLink m_componentDesigner;
        // Private Variables
        private System.Windows.Forms.IWin32Window m_smartTagWindow;
        /// <summary>
        /// Static, so it is shared by all handlers: the cached answer of IsVS2008Running, valid
        /// once m_isVS2008RunningChecked is set.
        /// </summary>
        private static bool m_isVS2008Running;
        private static bool m_isVS2008RunningChecked;

        public DesignerWizardHandler(IDesignerWizardLink componentDesigner)
        {
            m_componentDesigner = componentDesigner;
        }

        /// <summary>
        /// The component named in the change notification raised after a successful wizard run.
        /// </summary>
        private IComponent Component { get { return m_componentDesigner.DesignTimeComponent; } }

        /// <summary>
        /// Must run before ShowWizard, StartInitWizardIfNeeded or DisposeWizard, since all of them
        /// use the timer. Interval is in milliseconds, so the wizard is released 20 seconds after
        /// the timer was last started.
        /// </summary>
        internal void Init()
        {
            m_releaseWizardTimer = new System.Windows.Forms.Timer();
            m_releaseWizardTimer.Interval = 20000;
            m_releaseWizardTimer.Tick += new EventHandler(OnReleaseWizardTimer);
        }

        /// <summary>
        /// Load the configuration file for the wizard
        /// </summary>
        /// <param name="designerHost">The designer host that provides the wizard XML assembly</param>
        private void LoadWizardConfigFile(ISFXDesignerHostService designerHost)
        {
            // The config resource name is built from the designer prefix; for example, prefix
            // "Abc" gives "Abc.Wizard.Config.xml".
            m_wizard.LoadConfigFile(m_componentDesigner.Prefix + ".Wizard.Config.xml", designerHost.WizardXmlAssembly);
        }

        /// <summary>
        /// An empty rectangle makes RePosition compute the component rectangle, and the final state
        /// is discarded.
        /// </summary>
        internal bool OnWizard(string startPageName)
        {
            object finalState;
            return OnWizard(startPageName, Rectangle.Empty, false, out finalState);
        }

        /// <summary>
        /// This function is called by the designer if Show Wizard 
        /// </summary>
        internal bool OnWizard(string startPageName, Rectangle chartRectangle)
        {
            // Final state is not requested, so it stays null.
            object finalState;
            return OnWizard(startPageName, chartRectangle, false, out finalState);
        }

        /// <summary>
        /// Returns ShowWizard's result, which is RaiseComponentChanged's answer, and only then
        /// raises the change notification and refreshes. finalState is filled only when
        /// requiresState is true and the wizard returned a non-empty preview stream.
        /// </summary>
        internal bool OnWizard(string startPageName, Rectangle chartRectangle, bool requiresState, out object finalState)
        {
            finalState = null;
            // An empty start page name returns before any designer notification is raised.
            if (string.IsNullOrEmpty(startPageName))
                return false;
            try
            {
                // get changed notification service
                IComponentChangeService changeService;
                // OnComponentChanging must succeed first. It also supplies the change service used
                // afterwards, so the Changing and Changed notifications come from the same
                // service.
                if (!m_componentDesigner.OnComponentChanging(null, out changeService))
                    return false;
                // show wizard
                if (!ShowWizard(startPageName, chartRectangle, requiresState, out finalState))
                    return false;

                // changes notifications
                changeService.OnComponentChanged(Component, (MemberDescriptor)null, null, null);

                // Extensions and the action list are refreshed only after a successful run,
                // following the change notification.
                m_componentDesigner.RefreshExtensions();

                m_componentDesigner.RefreshActionList();

                return true;
            }
            catch (Exception ex)
            {
                // m_wizard is null here if creation failed.
                if (m_wizard != null)
                    m_wizard.CloseComponentPreview(); // close the preview app if exists
                // Any exception, including failures during wizard creation or reflective calls, is
                // shown to the user and turned into a false result instead of propagating.
                m_componentDesigner.ShowError(ex);
            }
            return false;
        }


        /// <summary>
        /// Common function that show the wizard, and handle all that is done about it. Actually, this function reconstruct the wizard with the started design-time object.
        /// </summary>
        /// <param name="startNodeName">This indicates which wizard step will be the first presented.</param>
        /// <param name="componentRectangle">the component's design time rectangle; when empty, it is calculated.</param>
        private bool ShowWizard(string startNodeName, Rectangle componentRectangle, bool requiresState, out object finalState)
        {
            finalState = null;
            // The preview component is what gets serialized into the wizard and reloaded
            // afterwards; without one nothing is shown.
            IComponent component = m_componentDesigner.PreviewComponent;
            if (component == null)
                return false;

            Type chartType = component.GetType();
            // The platform string chooses between the WinForms and web paths for positioning and
            // data source handling. Only the exact value "WinForms" selects the WinForms path.
            string platform = ChartDesigner.ExtractComponentPlatform(m_componentDesigner.Prefix, chartType);
            bool winForms = platform == "WinForms";
            bool isOk;

            // The mutex is held for the whole cycle, so the background init thread cannot run
            // InitWizardIfNeeded at the same time. The release timer fires on this same thread,
            // where the re-entrant lock would not block it, so it is stopped separately below.
            lock (m_wizardMutex)
            {
                // Reset of the smart tag window, will be recreated later if needed 
                m_smartTagWindow = null;

                // Keeps a pending release from disposing the wizard in the middle of the dialog.
                m_releaseWizardTimer.Stop();

                // ***** initializes the wizards if need
                InitWizardIfNeeded();
                // Null when CreateWizard could not produce a wizard.
                if (m_wizard == null)
                    return false;

                // Hands the wizard the context it edits: the platform string, the design-time
                // component, the designer and the first page to display.
                m_wizard.ComponentPlatform = platform;
                m_wizard.DesignTimeComponent = m_componentDesigner.DesignTimeComponent;
                m_wizard.ComponentDesigner = m_componentDesigner.Designer;
                m_wizard.StartNodeName = startNodeName;
                // set initialize parameters ready for initializing
                // get handle of the IDE main window, and calculate its return location according to the chart rect.
                IWin32Window smartTagWindow = RePosition(componentRectangle, winForms);

                // Serializes the preview component into the wizard; the stream is closed as soon
                // as the wizard has received it.
                LoadPreview(component, chartType);

                // Set data source from component
                SetDataSourceToWizard(winForms);

                // ***** show wizard *****
                isOk = m_wizard.ShowModal(smartTagWindow);

                // The result stream is requested for both outcomes, with the accept flag passed
                // through. A null or empty stream leaves the component untouched.
                MemoryStream stream = m_wizard.GetPreviewStream(isOk);
                if (stream != null && stream.Length > 0)
                {
                    if (requiresState)
                    {
                        // FinalState is read only here, before UnLoadPreview, so callers get null
                        // when no stream came back.
                        finalState = m_wizard.FinalState;
                    }

                    // Rewound so the component is loaded from the start of the written data.
                    stream.Seek(0, SeekOrigin.Begin);
                    // The wizard's data source is captured before the reload. The component's data
                    // source is cleared for LoadComponent and set again afterwards.
                    object dataSource = m_wizard.DataSource;
                    m_componentDesigner.SetDataSource(component, winForms, platform, null);
                    m_componentDesigner.LoadComponent(component, chartType, stream);

                    //**** for custom data provider
                    ISFXDesignerHostService designerHost = m_componentDesigner.DesignerHost;
                    if (designerHost != null)
                    {
                        // A non-null table from the designer host replaces the wizard's data
                        // source, so a custom data provider takes precedence.
                        object dt = designerHost.BuildDesignHostDataTable(null);
                        if (dt != null)
                            dataSource = dt;
                    }

                    m_componentDesigner.SetDataSource(component, winForms, platform, dataSource);
                }
                // The preview is unloaded whether or not the dialog was accepted.
                m_wizard.UnLoadPreview();

                // Schedules disposal of the now idle wizard after the timer interval.
                m_releaseWizardTimer.Start();

                // This bool becomes ShowWizard's result and, in turn, OnWizard's.
                return m_wizard.RaiseComponentChanged(isOk);
            }
        }

        /// <summary>
        /// Forwards directly, so the wizard must already exist when this is called.
        /// </summary>
        internal void ReloadCurrentPage()
        {
            m_wizard.ReloadCurrentPage();
        }

        /// <summary>
        /// Uses an empty rectangle on the web path, so the rectangle comes from ComponentBounds or
        /// from the control's width and height.
        /// </summary>
        internal void RePositionWeb()
        {
            RePosition(Rectangle.Empty, false);
        }
        /// <summary>
        /// Anchors the wizard at the active window's top-left corner, which the designer host may
        /// adjust, and gives it the component rectangle, computing it when the caller passed an
        /// empty one. With no usable window handle nothing is set and null is returned, so
        /// ShowModal gets a null owner.
        /// </summary>
        private IWin32Window RePosition(Rectangle componentRectangle, bool winForms)
        {
            Point p;
            IWin32Window smartTagWindow = GetSmartTagWindow(out p);
            if (smartTagWindow != null)
            {
                ISFXDesignerHostService designerHost = m_componentDesigner.DesignerHost;
                if (designerHost != null)
                    p = designerHost.ModifyWizardLocation(p);
                m_wizard.Location = p;
                if (componentRectangle.IsEmpty)
                    m_wizard.ComponentRectangle = GetComponentRectangle(winForms, p);
                else
                    m_wizard.ComponentRectangle = componentRectangle;
            }
            return smartTagWindow;
        }

        /// <summary>
        /// Passes no object-creation delegate. The stream is closed once LoadPreview returns, so
        /// the wizard has to consume it during the call.
        /// </summary>
        private void LoadPreview(IComponent component, Type chartType)
        {
            MemoryStream stream = m_componentDesigner.SaveComponent(component, chartType);

            m_wizard.LoadPreview(stream, null);

            stream.Close();
        }

        /// <summary>
        /// Set data source from component
        /// </summary>
        private void SetDataSourceToWizard(bool winForms)
        {
            // Gives the wizard the component's current data source for the platform; ShowWizard
            // reads the wizard's value back after the dialog.
            object dataSource = m_componentDesigner.GetDataSource(winForms);
            m_wizard.DataSource = dataSource;
        }

        /// <summary>
        /// Creates the wizard and loads its config on first use. Initialize with the preview form
        /// is called on every call, so a reused wizard is re-initialized each time it is shown or
        /// pre-loaded.
        /// </summary>
        private void InitWizardIfNeeded()
        {
            lock (m_wizardMutex)
            {
                if (m_wizard == null)
                {
                    ISFXDesignerHostService designerHost = m_componentDesigner.DesignerHost;
                    m_wizard = CreateWizard(designerHost, m_componentDesigner.Prefix);
                    if (m_wizard == null)
                        return;

                    // load configuration file
                    LoadWizardConfigFile(designerHost);
                }
                // m_wizard is not null here; a failed load returned above.
                m_wizard.Initialize(m_componentDesigner.PreviewForm);
            }
        }

        /// <summary>
        /// Entry point of the background thread. Exceptions are swallowed because an unhandled
        /// exception on a thread ends the process.
        /// </summary>
        private void InitWizardInThread()
        {
            try
            {
                InitWizardIfNeeded();
            }
            catch (Exception)
            {
                // Errors are reported when the wizard is shown instead.
            }
        }

        /// <summary>
        /// Pre-creates the wizard on a background thread. This happens only for prefixes containing
        /// "WinForms" and only when the designer host does not set DisableWizardInThread. The
        /// release timer starts together with the thread, so a wizard that is pre-loaded but never
        /// shown is disposed after the interval.
        /// </summary>
        internal void StartInitWizardIfNeeded()
        {
            if (m_wizard == null)
            {
                ISFXDesignerHostService designerHost = m_componentDesigner.DesignerHost;
                if (designerHost != null && (designerHost.Style & DesignerHostStyles.DisableWizardInThread) != 0)
                    return;
                if (m_componentDesigner.Prefix.Contains("WinForms"))
                {
                    // Start init thread
                    lock (m_wizardMutex)
                    {
                        if (m_wizard == null)
                        {
                            Thread initThread = new Thread(InitWizardInThread);
                            initThread.Name = "InitWizard";
                            initThread.Start();
                            m_releaseWizardTimer.Start();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Disposes and clears the wizard under the mutex, so it is not torn down while the init
        /// thread is creating it. Stopping the timer prevents further ticks once nothing is left to
        /// release.
        /// </summary>
        private void DisposeWizard()
        {
            lock (m_wizardMutex)
            {
                if (m_wizard != null)
                {
                    m_wizard.Dispose();
                    m_wizard = null;

                    m_releaseWizardTimer.Stop();
                }
            }
        }

        private void OnReleaseWizardTimer(object sender, EventArgs e)
        {
            DisposeWizard();
        }

        /// <summary>
        /// WinForms: the control's size at its screen position, computed through its parent. Web:
        /// ComponentBounds when set; otherwise the control's Width and Height values, truncated to
        /// int, placed to the left of the given location. For location (500,100) and width 200,
        /// IsVS2008Running true gives (285,100) and false gives (304,109).
        /// </summary>
        private Rectangle GetComponentRectangle(bool winForms, Point location)
        {
            Size size;
            Point pt;
            if (winForms)
            {
                System.Windows.Forms.Control control = m_componentDesigner.PreviewComponent as System.Windows.Forms.Control;
                size = control.Size;
                pt = control.Parent.PointToScreen(control.Location);
            }
            else
            {
                WebControl control = m_componentDesigner.PreviewComponent as WebControl;
                Rectangle bounds = m_componentDesigner.ComponentBounds;
                if (bounds.IsEmpty)
                {
                    if (IsVS2008Running)
                    {
                        Unit w = control.Width;
                        size = new Size((int)w.Value, (int)control.Height.Value);
                        pt = new Point(location.X - size.Width - 15, location.Y);
                    }
                    else
                    {
                        Unit w = control.Width;
                        size = new Size((int)w.Value, (int)control.Height.Value);
                        pt = new Point(location.X - size.Width + 4, location.Y + 9);
                    }
                }
                else
                {
                    size = bounds.Size;
                    pt = bounds.Location;
                }
            }
            return new Rectangle(pt, size);
        }

        /// <summary>
        /// Reads the bool stored under "ExtenderControlFeaturesPresent" in the root component's
        /// dictionary service. The checked flag is set before the lookup, so any missing link
        /// (component, site, host, root, service or bool value) caches false for every handler in
        /// the process.
        /// </summary>
        private bool IsVS2008Running
        {
            get
            {
                if (m_isVS2008RunningChecked)
                    return m_isVS2008Running;
                m_isVS2008RunningChecked = true; // retrieve once only
                m_isVS2008Running = false;
                IComponent component = m_componentDesigner.Designer.Component;
                if (component == null)
                    return false;
                ISite site = component.Site;
                if (site == null)
                    return false;
                IDesignerHost designerHost = (IDesignerHost)site.GetService(typeof(IDesignerHost));
                if (designerHost == null)
                    return false;
                IComponent rootComponent = designerHost.RootComponent;
                if (rootComponent == null)
                    return false;
                ISite rootSite = rootComponent.Site;
                if (rootSite == null)
                    return false;
                IDictionaryService serv = (IDictionaryService)rootSite.GetService(typeof(IDictionaryService));
                if (serv == null)
                    return false;
                object key = serv.GetValue("ExtenderControlFeaturesPresent");
                if (key != null && key is bool)
                {
                    m_isVS2008Running = (bool)key;
                    return m_isVS2008Running;
                }
                return false;
            }
        }

        /// <summary>
        /// Reuses the handle from an earlier call in the same cycle; otherwise it wraps the
        /// currently active window. ShowWizard clears m_smartTagWindow before each run, so each run
        /// anchors to the window active at that moment. A zero handle yields Point.Empty and null.
        /// </summary>
        private IWin32Window GetSmartTagWindow(out Point location)
        {
            // position the window according to Smart Tag location
            NativeMethods.WinAPI_RECT rect = new NativeMethods.WinAPI_RECT();

            IntPtr handle = IntPtr.Zero;
            if (m_smartTagWindow != null)
            {
                handle = m_smartTagWindow.Handle;
            }
            else
            {
                // get the parent window current calling this control's smart tag
                handle = NativeMethods.GetActiveWindow();
                // but without information about window, because we need the parent window
                m_smartTagWindow = new WindowHandleWrapper(handle);
            }
            if (handle == IntPtr.Zero)
            {
                location = Point.Empty;
                return null;
            }

            // The window's top-left corner becomes the wizard location.
            NativeMethods.GetWindowRect(handle, ref rect);
            location = new Point(rect.Left, rect.Top);
            return m_smartTagWindow;
        }

        /// <summary>
        /// Tries a strong-named load first, using this assembly's version and public key token with
        /// the invariant culture, and casts the instance straight to IWizard. On any failure it
        /// loads the DLL from ProductInfo's assembly path and wraps the instance in WizardProxy,
        /// which needs no cast. If that also fails, a message box names the assembly and null is
        /// returned.
        /// </summary>
        public IWizard CreateWizard(ISFXDesignerHostService designerHost, string prefix)
        {
            // A null or empty prefix becomes SysaVo, both for the assembly name and for SetPrefix.
            if (string.IsNullOrEmpty(prefix))
                prefix = "SysaVo";
            const string wizardService = "WizardContainer";
            const string corePrefix = "SysaVo";
            // For example, prefix "Abc" gives "Abc.Wizard" followed by LibraryInfo.VersionSuffix.
            // The type name always uses the core prefix, whatever prefix is.
            string wizardAssembly = string.Format("{0}.{1}{2}", prefix, "Wizard", SysaVo.WinForms.Internal.LibraryInfo.VersionSuffix);
            string typeName = string.Format("{0}.{1}.{2}", corePrefix, "Wizard", wizardService);
            AssemblyName execAsmN = Assembly.GetExecutingAssembly().GetName();
            AssemblyName wizAsmN = new AssemblyName(wizardAssembly);
            wizAsmN.Version = execAsmN.Version;
            wizAsmN.SetPublicKeyToken(execAsmN.GetPublicKeyToken());
            wizAsmN.CultureInfo = System.Globalization.CultureInfo.InvariantCulture;
            IWizard wizard;
            // create wizard
            try
            {
                Assembly asm = Assembly.Load(wizAsmN);
                // Assembly.CreateInstance returns null for a missing type, which leaves wizard
                // null without reaching the fallback.
                wizard = (IWizard)asm.CreateInstance(typeName);
            }
            catch
            {
                try
                {
                    string wizardFile = ProductInfo.Instance.GetAssemblyPath(wizardAssembly + ".dll");
                    Assembly wizardAsm = Assembly.LoadFrom(wizardFile);
                    wizard = new WizardProxy(wizardAsm.CreateInstance(typeName));
                }
                catch
                {
                    wizard = null;
                    MessageBox.Show(string.Format("Cannot load {0} assembly.", wizardAssembly));
                }
            }
            if (wizard != null)
            {
                wizard.SetPrefix(prefix);
                // An ELDEVEXDesignerHostEmpty instance is not passed on; any other host, null
                // included, is assigned.
                if (!(designerHost is ELDEVEXDesignerHostEmpty))
                    wizard.ELDEVEXDesignerHost = designerHost;
            }
            return wizard;
        }
    }
}
