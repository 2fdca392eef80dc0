using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace DravoTec.WinForms.Internal
{
	/// <summary>
	/// The list DropDownEditor drops down: the "no chart" entry and every chart on the form of
	/// the component being edited. Clicking an entry picks it and closes the drop-down.
	/// </summary>
	internal sealed class DropDownEditorControl : UserControl
	{
		private IComponent component;
		private ListBox list;
		private IWindowsFormsEditorService editorService;
		private bool picked;

		internal DropDownEditorControl(IComponent component)
		{
			this.component = component;

			list = new ListBox();
			list.Dock = DockStyle.Fill;
			list.BorderStyle = BorderStyle.None;
			list.IntegralHeight = false;
			list.Click += new EventHandler(OnListClick);
			Controls.Add(list);
		}

		/// <summary>
		/// Fills the list and selects the current value. Returns false, after telling the user,
		/// when the form holds no chart, so there is nothing to drop down.
		/// </summary>
		internal bool EditValueHelper(ITypeDescriptorContext context, IWindowsFormsEditorService editorService, object value)
		{
			this.editorService = editorService;
			picked = false;

			list.Items.Clear();
			list.Items.Add(new Entry(LinkedExtensionDesigner.CHART_NONE, LinkedExtensionDesigner.CHART_NONE));

			ISite site = component.Site;
			if (site != null && site.Container != null)
			{
				foreach (IComponent item in site.Container.Components)
				{
					if (item is Chart)
					{
						string name = item.Site != null ? item.Site.Name : item.ToString();
						list.Items.Add(new Entry(item, name));
						if (item == value)
							list.SelectedIndex = list.Items.Count - 1;
					}
				}
			}

			// Only the "no chart" entry: there is no chart to link to.
			if (list.Items.Count == 1)
			{
				LinkedExtensionDesigner.ShowWarning(false);
				return false;
			}

			if (list.SelectedIndex < 0)
				list.SelectedIndex = 0;
			return true;
		}

		/// <summary>
		/// The value after the drop-down closed: the picked chart, the "no chart" text (which
		/// unlinks), or the value unchanged when nothing was picked.
		/// </summary>
		internal object EditValueHelper(ITypeDescriptorContext context, object value)
		{
			if (!picked || list.SelectedItem == null)
				return value;
			return ((Entry)list.SelectedItem).Value;
		}

		private void OnListClick(object sender, EventArgs e)
		{
			picked = list.SelectedItem != null;
			if (editorService != null)
				editorService.CloseDropDown();
		}

		private sealed class Entry
		{
			internal readonly object Value;
			private readonly string text;

			internal Entry(object value, string text)
			{
				Value = value;
				this.text = text;
			}

			public override string ToString()
			{
				return text;
			}
		}
	}
}
