/*
 * Supplies design-time behaviour for an extension component that links to a chart, in a Web Forms
 * flavour and a Windows Forms flavour. Each nested designer creates its own instance of the outer
 * class and forwards Initialize and PreFilterProperties to it. The helper hides most properties
 * while the Chart property is unset. It listens for component changes to clear the link when the
 * extension or its chart is removed, and it asks the chart designers to refresh their action lists
 * when the link moves to another chart.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections;
	using GDI = System.Drawing;
using System.Security.Permissions;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Reflection;
using System.Web.UI.Design;
using System.Web;
using System.Web.UI;
using System.Data;
using Microsoft.Win32;

namespace DravoTec.Designer
{
public class LinkedExtensionDesigner
{
	public class WebForms : System.Web.UI.Design.ControlDesigner
	{
		public WebForms()
		{
			m_designerHelper = new LinkedExtensionDesigner();
		}

		public override void Initialize(System.ComponentModel.IComponent component)
		{
			base.Initialize(component);
			this.m_designerHelper.Initialize(component);
		}

		protected override void PreFilterProperties(System.Collections.IDictionary properties)
		{
			base.PreFilterProperties(properties);
			properties.Remove("Visible");
			// Captured before the helper runs, because the helper may clear the dictionary while
			// no chart is linked; the line after the helper call puts ChartId back.
			PropertyDescriptor chartProperty = (PropertyDescriptor)properties["ChartId"];
			m_designerHelper.PreFilterProperties(properties);
			// Restore the ChartId property
			properties[chartProperty.Name] = chartProperty;
		}

		public override string GetDesignTimeHtml()
		{
			// Shows a placeholder box on the design surface instead of rendering the control.
			return CreatePlaceHolderDesignTimeHtml();
		}

		LinkedExtensionDesigner m_designerHelper;
	}
	public class WinForms : System.ComponentModel.Design.ComponentDesigner
	{
		public WinForms()
		{
			m_designerHelper = new LinkedExtensionDesigner();
		}

		public override void Initialize(System.ComponentModel.IComponent component)
		{
			base.Initialize(component);
			m_designerHelper.Initialize(component);
		}

		protected override void PreFilterProperties(System.Collections.IDictionary properties)
		{
			base.PreFilterProperties(properties);
			m_designerHelper.PreFilterProperties(properties );
		}

		LinkedExtensionDesigner m_designerHelper;

	};

	private System.ComponentModel.IComponent m_component;
	private System.ComponentModel.PropertyDescriptor m_chartProperty;

	private void PreFilterProperties (System.Collections.IDictionary properties)
	{
		// Kept in a field so the Chart accessor can read and write this descriptor later.
		m_chartProperty = (System.ComponentModel.PropertyDescriptor)properties["Chart"];
		
		// Whitelist of properties that stay visible while unlinked; any name missing from the
		// dictionary yields null and is skipped when re-adding.
		PropertyDescriptor[] propertiesArray =
		{
				(PropertyDescriptor)properties["Name"],
				(PropertyDescriptor)properties["ID"],
				(PropertyDescriptor)properties["DynamicProperties"],
				(PropertyDescriptor)properties["EnableViewState"],
				m_chartProperty,
		};

		// Only show the properties we want
		if (Chart == null)
		{
			// Clearing and re-adding only the whitelist means that, until a chart is set, the
			// property grid shows just these entries plus anything a caller restores afterwards.
			properties.Clear();
			foreach (PropertyDescriptor property in propertiesArray)
				if(property != null)
					properties[property.Name] = property;
		}
	}

	private void Initialize(System.ComponentModel.IComponent component)
	{
		this.m_component = component;

		ISite site = component.Site;
		// A component that is not sited has no designer services, so no change events are hooked.
		if (site == null)
			return;

		IComponentChangeService cs =
				(IComponentChangeService)site.GetService(typeof(IComponentChangeService));		
		if(cs != null)
		{
			cs.ComponentRemoving += new ComponentEventHandler(OnComponentRemoving);
			cs.ComponentChanged += new ComponentChangedEventHandler(OnComponentChanged);
		}
	}

	private void OnComponentRemoving(object sender, System.ComponentModel.Design.ComponentEventArgs e)
	{
		// Removing either the extension itself or its linked chart breaks the link, so Chart is
		// reset to null.
		if (e.Component == this.m_component || e.Component == this.Chart)
		{
			this.Chart = null;

			IComponentChangeService cs = (IComponentChangeService)this.m_component.Site.GetService(typeof(IComponentChangeService));		
			if(cs != null)
			{
				cs.ComponentRemoving -= new ComponentEventHandler(OnComponentRemoving);
			}
		}
	}

	private void OnComponentChanged(object sender, ComponentChangedEventArgs e)
	{
		// Only changes made to this extension are handled here.
		if (e.Component != this.m_component)
			return;

		IComponent chart = this.Chart as IComponent;
		if(chart != null && chart.Site != null)
		{
			// Reports the chart as changed too, so the designer sees that the chart is affected by
			// the edit to the extension.
			IComponentChangeService cs = (IComponentChangeService)chart.Site.GetService(typeof(IComponentChangeService));
			if(cs != null)
				cs.OnComponentChanged(chart, null, null, null);
		}

		// refresh action list of the old and the new chart when the Chart property changed
		if (e.Member != null && e.Member.Name == "Chart")
		{
			// Both charts are refreshed, so the one that lost the link and the one that gained it
			// both update.
			RefreshActionList(e.OldValue);
			RefreshActionList(e.NewValue);			
		}
	}

	private void RefreshActionList(object chart)
	{
		IComponent comp = chart as IComponent;
		if (comp == null || comp.Site == null)
			return;

		IDesignerHost designerHost = comp.Site.GetService(typeof(IDesignerHost)) as IDesignerHost;
		if (designerHost == null)
			return;

		IDesigner designer = designerHost.GetDesigner(comp);
		if (designer == null)
			return;
		// The method is called by name through reflection, so the chart's designer needs no shared
		// interface with this class, only a parameterless RefreshActionList.
		BindingFlags flags = BindingFlags.InvokeMethod;
		designer.GetType().InvokeMember(
			"RefreshActionList",
			flags,
			null, 
			designer,
			new object [] {});
	}

	/// <summary>
	/// Reads and writes through the stored descriptor on m_component, so it relies on Initialize
	/// and PreFilterProperties having both run first.
	/// </summary>
	object Chart
	{
		get
		{
			return m_chartProperty.GetValue(m_component);
		}
		set
		{
			m_chartProperty.SetValue(m_component, value);
		}
	}

	/// <summary>
	/// foundChart selects the message: true means a chart exists but linking failed, false means
	/// the form has no chart.
	/// </summary>
	internal static void ShowLinkErrorMessage(bool foundChart)
	{
		if (foundChart)
		{
			MessageBox.Show(
				"A chart was found in your form but the extension cannot attach to it.\nPlease close the project, re-open it and set the Chart property for this extension using the Property Editor.",
				"Warning ...",
				MessageBoxButtons.OK,
				MessageBoxIcon.Warning);
		}
		else
		{
			MessageBox.Show(
				"No chart was found in your form.\nPlease drop a Chart from the Toolbox in order to use this extension at design-time.",
				"Warning ...",
				MessageBoxButtons.OK,
				MessageBoxIcon.Warning);
		}
	}
};
}
