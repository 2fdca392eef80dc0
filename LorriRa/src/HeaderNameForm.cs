using System;
using System.Windows.Forms;

namespace LorriRa
{
    /// <summary>
    /// Edit > Header Name: shows the name of the worksheet's active column and writes the edited
    /// name back on OK.
    /// </summary>
    public partial class HeaderNameForm : Form
    {
        SpreadHead wh;

        public HeaderNameForm(SpreadHead wh)
        {
            InitializeComponent();
            this.wh = wh;
            textBoxHeaderName.Text = wh.CHName();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            wh.ChangeHName(textBoxHeaderName.Text.Trim());
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
