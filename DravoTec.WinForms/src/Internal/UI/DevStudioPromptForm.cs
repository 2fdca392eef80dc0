/*
 * Shows a modal prompt with four resource-driven message labels and two radio choices; OK records
 * whether the more-information option was chosen and closes with DialogResult.OK.
 */
using System.Windows.Forms;
using System.Resources;
using System.Globalization;
using System;

namespace DravoTec.WinForms.Internal.UI
{
  internal sealed class DevStudioPromptForm : Form
  {
    RadioButton rbShowChart=null;
    RadioButton rbMoreInfo=null;
    Button      btOk=null;
    /// <summary>
    /// Read by the caller after the dialog closes; true only when rbMoreInfo was checked at OK.
    /// </summary>
    public bool MoreInfoRequested=false;

		public DevStudioPromptForm(Chart chart)
		{
	    ResourceSet rm = (ResourceSet)chart.LoadResourceSet("UI.DevStudioPrompt", typeof(ResourceSetOptimized));
			PropertyReader ui = new PropertyReader(rm, typeof(DevStudioPromptForm));
			PropertiesDialog.ApplyFormProperties(ui, this);
      FormBorderStyle = FormBorderStyle.FixedDialog;
      MaximizeBox = false;
      MinimizeBox = false;
      ShowInTaskbar = false;
			StartPosition= FormStartPosition.CenterParent;

		  SuspendLayout();
			for(int i=1; i<=4; i++)
				Controls.Add(PropertiesDialog.CreateLabel(ui, String.Format(CultureInfo.InvariantCulture, "lbMsg{0}", i)));
			rbShowChart= PropertiesDialog.CreateRadioButton(ui, "rbShowChart");
			rbMoreInfo= PropertiesDialog.CreateRadioButton(ui, "rbMoreInfo");
			btOk = PropertiesDialog.CreateButton(ui, "");
			// OK stays disabled until either radio button is clicked, so it can't be pressed
			// without a choice.
			btOk.Enabled = false;
		  EventHandler rbClicked = new EventHandler(RadioButton_Click);
			rbShowChart.Click += rbClicked;
			rbMoreInfo.Click += rbClicked;
      btOk.Click += new EventHandler(Ok_Click);
			Controls.AddRange(new Control[]{rbShowChart, rbMoreInfo, btOk});
      ResumeLayout();
		}
    void RadioButton_Click(object sender, EventArgs e)
    {
      btOk.Enabled = true;
    }

    void Ok_Click(object sender, EventArgs e)
    {
      MoreInfoRequested = rbMoreInfo.Checked;
      this.DialogResult = DialogResult.OK;
      Close();
    }
  }
}
