using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace DravoTec.WinForms.Internal
{
	/// <summary>
	/// The drop-down of DropDownEditor: lists the charts of the form the edited component sits on.
	/// A click or Enter picks the chart under the cursor and closes the drop-down; the first entry
	/// (the placeholder text) unlinks.
	/// </summary>
	internal sealed class ChartDropDown : UserControl
	{
		const string c_None="(none)";
		IComponent m_Component;
		IWindowsFormsEditorService m_edSvc;
		ListBox m_List;
		ArrayList m_Charts=new ArrayList();
		bool m_Picked;

		public ChartDropDown(IComponent component)
		{
			m_Component=component;
			m_List=new ListBox();
			m_List.BorderStyle=BorderStyle.None;
			m_List.IntegralHeight=false;
			m_List.Dock=DockStyle.Fill;
			m_List.Click+=new EventHandler(OnListClick);
			m_List.KeyDown+=new KeyEventHandler(OnListKeyDown);
			Controls.Add(m_List);
		}

		/// <summary>
		/// Fills the list with the charts found in the component's container and selects the current
		/// value. With no chart on the form the user is told so and nothing drops down.
		/// </summary>
		internal bool pActive(ITypeDescriptorContext context,IWindowsFormsEditorService edSvc,object value)
		{
			m_edSvc=edSvc;
			m_Picked=false;
			m_Charts.Clear();
			m_List.Items.Clear();

			ISite site=m_Component.Site;
			if (site!=null && site.Container!=null)
			{
				foreach (IComponent c in site.Container.Components)
				{
					if (c is DravoTec.WinForms.Chart)
						m_Charts.Add(c);
				}
			}
			if (m_Charts.Count==0)
			{
				LinkedExtensionDesigner.ShowChartWarning(false);
				return false;
			}

			m_List.Items.Add(c_None);
			foreach (IComponent c in m_Charts)
				m_List.Items.Add(c.Site!=null ? c.Site.Name : c.ToString());

			int i=m_Charts.IndexOf(value);
			m_List.SelectedIndex=i+1;
			return true;
		}

		/// <summary>
		/// The chart picked, the placeholder text when "(none)" was picked, or the value unchanged
		/// when the drop-down closed without a pick.
		/// </summary>
		internal object pValue(ITypeDescriptorContext context,object value)
		{
			if (!m_Picked || m_List.SelectedIndex<0)
				return value;
			if (m_List.SelectedIndex==0)
				return c_None;
			return m_Charts[m_List.SelectedIndex-1];
		}

		private void OnListClick(object sender,EventArgs e)
		{
			Pick();
		}

		private void OnListKeyDown(object sender,KeyEventArgs e)
		{
			if (e.KeyCode==Keys.Enter)
				Pick();
		}

		private void Pick()
		{
			m_Picked=true;
			if (m_edSvc!=null)
				m_edSvc.CloseDropDown();
		}
	}
}
