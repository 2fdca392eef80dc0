/*
 * This is the design-time designer for a component that implements ILinkedExtension. Initialize
 * stores the component and subscribes to component removal, so that deleting the extension or its
 * chart unlinks them. PreFilterProperties hides the component's properties until it is linked to a
 * chart, and always exposes the designer's own Chart property, which is edited through
 * DropDownEditor. CreateComponentsCore builds a new chart together with an extension, links the
 * two by reflection, and adds both to the host container.
 */
using System;
using System.Reflection;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using DravoTec.WinForms.Annotation;

namespace DravoTec.WinForms.Internal
{
	public class LinkedExtensionDesigner : ComponentDesigner
	{
		/// <summary>
		/// This one name is both the property-grid key and the property set by reflection in
		/// CreateComponentsCore.
		/// </summary>
		static private string ds_Chart="Chart";
		/// <summary>
		/// The Chart getter shows this placeholder while unlinked, and the setter treats any string
		/// it receives as a request to detach.
		/// </summary>
		const string c_Blank="Select a Chart";
		IComponent m_Component;
		/// <summary>
		/// When this is false, the component's properties stay and only the designer's Chart
		/// property is added.
		/// </summary>
		internal bool filterExtensionProperties=true;

		public LinkedExtensionDesigner()
		{
		}

		// Remove designer-irrelevant properties
		protected override void PreFilterProperties(IDictionary properties)
		{
			// Apply the base property filtering first.
			base.PreFilterProperties(properties);
			if (filterExtensionProperties)
			{
				PropertyDescriptor[] propArray;
				// These four descriptors are saved before a possible Clear, so an unlinked
				// extension still shows them.
				propArray=new PropertyDescriptor[4];
				propArray[0]=(PropertyDescriptor)properties["Name"];
				propArray[1]=(PropertyDescriptor)properties["DynamicProperties"];
				propArray[2]=(PropertyDescriptor)properties["ID"];
				propArray[3]=(PropertyDescriptor)properties["EnableViewState"];
				ILinkedExtension le=m_Component as ILinkedExtension;
				// remove all properties if the component wasn't linked to a Chart
				if (le==null || le.Chart==null)
					properties.Clear();
				// show our Chart property always
				properties[ds_Chart]=TypeDescriptor.GetProperties(this).Find(ds_Chart,false);
				// Keys that were absent come back as null and are skipped.
				for (int i=0;i<propArray.Length;i++)
				{
					PropertyDescriptor pd=propArray[i];
					if (pd!=null)
						properties[pd.Name]=pd;
				}
			}
			else
				properties[ds_Chart]=TypeDescriptor.GetProperties(this).Find(ds_Chart,false);
		}

		public override void Initialize(IComponent component)
		{
			base.Initialize(component);
			IComponentChangeService cs=(IComponentChangeService)GetService(typeof(IComponentChangeService));
			if (cs!=null)
				cs.ComponentRemoving+=new ComponentEventHandler(this.OnComponentRemoving);

			m_Component=component;
		}
		private void OnComponentRemoving(object sender,ComponentEventArgs ce)
		{
			// Removing only the chart unlinks but keeps the handler. The handler is dropped only
			// when the extension itself goes away.
			if (ce.Component==m_Component || ce.Component==Chart)
			{
				// unlink ourselves then
				Chart=null;
				IComponentChangeService cs=(IComponentChangeService)GetService(typeof(IComponentChangeService));
				if (cs!=null && ce.Component==m_Component)
					cs.ComponentRemoving-=new ComponentEventHandler(this.OnComponentRemoving);
			}
		}

		[Editor(typeof(DropDownEditor),typeof(UITypeEditor)),DefaultValue(c_Blank)]
		public System.Object Chart
		{
			get
			{
				object o=null;
				ILinkedExtension le=m_Component as ILinkedExtension;
				if (le!=null)
				{
					System.Windows.Forms.Control ctrl=le.Chart;
					o=ctrl;
				}
				if (o==null)
					return c_Blank;
				return o;
			}
			set
			{
				ILinkedExtension le=m_Component as ILinkedExtension;
				if (le!=null)
				{
					// This assumes the component is sited.
					IComponentChangeService cs=(IComponentChangeService)m_Component.Site.GetService(typeof(IComponentChangeService));
					// Order matters here. When detaching, the refresh runs before Chart is
					// cleared, so it reaches the old chart's designer. When attaching, it runs
					// after the assignment, so it reaches the new one.
					if (value is string)
					{
						// to detach
						InvalidateInitializeComponent();
						le.Chart=null;
					}
					else
					{
						// A value that is not a DravoTec chart becomes null, which also detaches.
						le.Chart=value as DravoTec.WinForms.Chart;
						InvalidateInitializeComponent();
					}
					// notify of modification
					if (cs!=null)
						cs.OnComponentChanged(m_Component,null,null,null);
					// Refreshing reruns PreFilterProperties, so properties appear or vanish to
					// match the new link state.
					TypeDescriptor.Refresh(m_Component);
				}
				else
					ShowChartWarning(true);
			}
		}

		// Refresh the action list of the linked chart's designer
		void InvalidateInitializeComponent()
		{
			ILinkedExtension le=null;
			System.Windows.Forms.Control ctrl=null;
			IDesignerHost dh=null;
			System.ComponentModel.IComponent cmp=null;
			System.ComponentModel.Design.IDesigner d=null;

			le=m_Component as ILinkedExtension;
			if (le!=null)
			{
				ctrl=le.Chart;
				if (ctrl!=null)
				{
					dh=((IComponent)ctrl).Site.GetService(typeof(IDesignerHost)) as IDesignerHost;
					if (dh!=null)
					{
						cmp=ctrl;
						if (cmp!=null)
						{
							d=dh.GetDesigner(cmp);
							if (d!=null)
								d.GetType().InvokeMember(
									"RefreshActionList",
									BindingFlags.InvokeMethod,
									null,
									d,
									new object[0]);
						}
					}
				}
			}
		}

		internal static void ShowChartWarning(bool chartFound)
		{
			// True means a chart exists but linking failed; false means the form has no chart.
			if (chartFound)
				MessageBox.Show("A chart was found in your form but the extension can not attach to it.\nPlease close the project, re-open it and set the Chart property for this extension using the Property Editor.",
								"Warning ...",
								MessageBoxButtons.OK,
								MessageBoxIcon.Warning);
			else
				MessageBox.Show("No chart was found in your form.\nPlease drop a Chart from the Toolbox in order to use this extension at design-time.",
								"Warning ...",
								MessageBoxButtons.OK,
								MessageBoxIcon.Warning);
		}


		static public IComponent[] CreateComponentsCore(IDesignerHost host,Type extensionType)
		{
			IComponent c=null,e=null;

			// handle resolution of references
			ITypeResolutionService tr=(ITypeResolutionService)host.GetService(typeof(ITypeResolutionService));
			// The project is made to reference the chart assembly, its ".Adornments" companion and
			// the extension's assembly. Any load or reference failure is ignored.
			if (tr!=null)
			{
				try
				{
					tr.ReferenceAssembly(typeof(DravoTec.WinForms.Chart).Assembly.GetName());
					string name=typeof(DravoTec.WinForms.Chart).Assembly.GetName().Name;
					Assembly asm=Assembly.Load(name+".Adornments");
					tr.ReferenceAssembly(asm.GetName());
					tr.ReferenceAssembly(extensionType.Assembly.GetName());
				}
				catch{}
			}
			// Types resolve through the project's references when the service exists; otherwise
			// the types compiled here are used.
			Type type=tr!=null ? tr.GetType(typeof(DravoTec.WinForms.Chart).FullName) : typeof(DravoTec.WinForms.Chart);
			c=(IComponent)type.GetConstructor(Type.EmptyTypes).Invoke(null);
			if (tr!=null)
				extensionType=tr.GetType(extensionType.FullName);
			e=(IComponent)extensionType.GetConstructor(Type.EmptyTypes).Invoke(null);
			try
			{
				// If linking fails, a warning is shown, but both components are still created and
				// returned.
				extensionType.InvokeMember(ds_Chart,
					BindingFlags.SetProperty,
					null,
					e,
					new object[]{c});
			}
			catch
			{
				ShowChartWarning(true);
			}
			// The components are sited by adding them to the container. The returned order is
			// chart first, then extension.
			if (host.Container!=null)
			{
				host.Container.Add(c);
				host.Container.Add(e);
			}
			return new System.ComponentModel.IComponent[]{c,e};
		}
	}
}
