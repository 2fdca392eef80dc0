/*
 * Design-time support for a component that implements ILinkedExtension and is attached to a Chart.
 * Initialize records the component and listens for component removal. The Chart property in the
 * grid reads and writes the extension's chart, and shows a placeholder string when none is set.
 * Each change refreshes the chart designer's actions, reports the component as changed and
 * refreshes its type descriptor, which reruns PreFilterProperties so the visible properties follow
 * the link. CreateComponentsCore builds a new chart and extension together for the designer host.
 */
namespace DravoTec.WinForms.Internal
{
	using DravoTec.WinForms;
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Drawing.Design;
	using System.Windows.Forms;
	using System.Reflection;

	public class LinkedExtensionDesigner: ComponentDesigner
	{
		/// <summary>
		/// The Chart getter returns this placeholder instead of null, and the setter treats any
		/// string, this one included, as clearing the link.
		/// </summary>
		internal const string CHART_NONE = "Select a Chart";
		const string PROP_CHART = "Chart";
		/// <summary>
		/// When false, PreFilterProperties only adds the Chart property and leaves the rest as the
		/// base produced them.
		/// </summary>
		internal bool _enableProperties = true;

		IComponent _owner;

		public LinkedExtensionDesigner()
		{
		}
	
		protected override void PreFilterProperties(IDictionary properties)
		{
			base.PreFilterProperties(properties);
			if (_enableProperties)
			{
				// These four are captured before any Clear so they can be restored; names missing
				// from the dictionary give null and are skipped below.
				PropertyDescriptor [] wellKnown = new PropertyDescriptor [] { 
					(PropertyDescriptor) properties[ "Name"],
					(PropertyDescriptor) properties[ "DynamicProperties"],
					(PropertyDescriptor) properties[ "ID"],
					(PropertyDescriptor) properties[ "EnableViewState"]
				};

				ILinkedExtension extension = _owner as ILinkedExtension;
				// With no linked chart, only Chart and the well-known entries stay visible; once a
				// chart is linked, all properties remain.
				if (extension == null || extension.Chart == null)
				{
					properties.Clear();
				}

				properties[ PROP_CHART] = TypeDescriptor.GetProperties(this).Find(PROP_CHART, false);

				foreach (PropertyDescriptor property in wellKnown)
				{
					if (property != null)
					{
						properties[property.Name] = property;
					}
				}
			}
			else
			{
				properties[ PROP_CHART] = TypeDescriptor.GetProperties(this).Find(PROP_CHART, false);
			}
		}

		public override void Initialize(IComponent component)
		{
			base.Initialize(component);
			IComponentChangeService s = (IComponentChangeService)GetService(typeof(IComponentChangeService));

			if (s != null)
			{
				s.ComponentRemoving += new ComponentEventHandler(OnComponentRemoving);
			}
			_owner = component;
		}

		void OnComponentRemoving(object sender, ComponentEventArgs args)
		{
			// Runs for every removal in the host; once the owner or its chart is removed, the link
			// is cleared and the handler detaches.
			if (args.Component == _owner || (object) args.Component == Chart)
			{
				Chart = null;
				IComponentChangeService s = (IComponentChangeService)GetService(typeof(IComponentChangeService));
				if (s != null)
				{
					s.ComponentRemoving -= new ComponentEventHandler(OnComponentRemoving);
				}
			}
		}
	
		[Editor(typeof(DropDownEditor),typeof(System.Drawing.Design.UITypeEditor))]
		[DefaultValue(CHART_NONE)]
		public object Chart
		{
			get 
			{
				ILinkedExtension extension = _owner as ILinkedExtension;
				object chart = extension == null ? null : extension.Chart;
				return chart == null ? (object) CHART_NONE : chart;
			}
		
			set
			{
				ILinkedExtension extension = _owner as ILinkedExtension;
				if (extension == null)
				{
					ShowWarning(true);
				}
				else
				{
					IComponentChangeService s = (IComponentChangeService)_owner.Site.GetService(typeof(IComponentChangeService));

					// Actions are refreshed before unlinking because RefreshDesignerActions finds
					// the chart through extension.Chart; when linking, the refresh runs after so
					// it sees the new chart. A value that is neither a string nor a Chart becomes
					// null.
					if (value is string)
					{
						RefreshDesignerActions();
						extension.Chart = null;
					}
					else
					{
						extension.Chart = value as Chart;
						RefreshDesignerActions();
					}

					if (s != null)
					{
						s.OnComponentChanged(_owner, null, null, null);
					}
					
					// Makes the grid ask for properties again, so PreFilterProperties reflects the
					// new link.
					TypeDescriptor.Refresh(_owner);
				}
			}
		}

		/// <summary>
		/// Follows extension, chart, site, host and chart designer, stops silently at the first
		/// missing link, then calls RefreshActionList by name through reflection.
		/// </summary>
		void RefreshDesignerActions()
		{
			ILinkedExtension extension = null;
			Chart chart = null;
			IDesignerHost host = null;
			IComponent extensionComponent = null;
			IDesigner extensionDesigner = null;

			extension = _owner as ILinkedExtension;
			if (extension == null)
				return;
			chart = extension.Chart;
			if (chart == null)
				return;
			extensionComponent = chart as IComponent;
			if (extensionComponent == null)
				return;
			host = extensionComponent.Site.GetService(typeof(IDesignerHost)) 
				as IDesignerHost;
			if (host == null)
				return;
			extensionDesigner = host.GetDesigner(extensionComponent);
			if (extensionDesigner == null)
				return;

			extensionDesigner.GetType().InvokeMember("RefreshActionList",
				BindingFlags.InvokeMethod, null, extensionDesigner, new object[0]);
			
		}

		internal static void ShowWarning(bool found)
		{
			if (found)
			{
				MessageBox.Show("A chart was found in your form but the extension can not attach to it.\nPlease close the project, re-open it and set the Chart property for this extension using the Property Editor.",
					"Warning ...", MessageBoxButtons.OK,
					MessageBoxIcon.Warning);
			}
			else
			{
				MessageBox.Show("No chart was found in your form.\nPlease drop a Chart from the Toolbox in order to use this extension at design-time.",
					"Warning ...", MessageBoxButtons.OK,
					MessageBoxIcon.Warning);
			}
		}

		public static IComponent[] CreateComponentsCore(
			IDesignerHost host, Type extensionType)
		{
			IComponent chart, extension;
			ITypeResolutionService trs = (ITypeResolutionService)host.GetService(
				typeof(ITypeResolutionService));
			if (trs != null)
			{
				try
				{
					trs.ReferenceAssembly(typeof(Chart).Assembly.GetName());
					string name = typeof(Chart).Assembly.GetName().Name;
					// For a Chart assembly named X this loads X.Adornments; any failure in this
					// block is swallowed.
					Assembly assembly = Assembly.Load(name + ".Adornments");
					trs.ReferenceAssembly(assembly.GetName());
					trs.ReferenceAssembly(extensionType.Assembly.GetName());
				}
				catch
				{
				}
			}

			Type t = trs.GetType(typeof(Chart).FullName);
			chart = (IComponent)t.GetConstructor(
				Type.EmptyTypes).Invoke(null);
			
			extensionType = trs.GetType(extensionType.FullName);
			extension = (IComponent)extensionType.GetConstructor(
				Type.EmptyTypes).Invoke(null);

			try
			{
				extensionType.InvokeMember("Chart", BindingFlags.SetProperty,
					null, extension, new object[] { chart });
			}
			catch
			{
				// If setting Chart fails, the warning is shown but both components are still added
				// and returned.
				ShowWarning(true);
			}
			if (host.Container != null)
			{
				host.Container.Add(chart);
				host.Container.Add(extension);
			}

			IComponent[] compsCreated = new IComponent[]{ chart, extension };
			return compsCreated;
		}

	}
}
