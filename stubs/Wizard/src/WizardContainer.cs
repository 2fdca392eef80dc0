// Stand-in for the chart wizard assembly, which is not in the repo.
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace SysaVo.Wizard
{
    /// <summary>
    /// A plain wizard: one dialog that keeps the chart's state (OK) or drops the changes
    /// (Cancel). The state the designer hands in goes back unchanged.
    /// </summary>
    public class WizardContainer : IWizard
    {
        private object m_componentDesigner;
        private object m_dataSource;
        private IComponent m_designTimeComponent;
        private string m_componentPlatform;
        private string m_startNodeName;
        private Rectangle m_componentRectangle;
        private Point m_location;
        private ISFXDesignerHostService m_designerHost;
        private byte[] m_preview;

        public object ComponentDesigner
        {
            get { return m_componentDesigner; }
            set { m_componentDesigner = value; }
        }

        public object FinalState
        {
            get { return null; }
        }

        public string InitDataString
        {
            get { return null; }
        }

        public object DataSource
        {
            get { return m_dataSource; }
            set { m_dataSource = value; }
        }

        public IComponent DesignTimeComponent
        {
            get { return m_designTimeComponent; }
            set { m_designTimeComponent = value; }
        }

        public string ComponentPlatform
        {
            get { return m_componentPlatform; }
            set { m_componentPlatform = value; }
        }

        public Rectangle ComponentRectangle
        {
            set { m_componentRectangle = value; }
        }

        public string StartNodeName
        {
            get { return m_startNodeName; }
            set { m_startNodeName = value; }
        }

        public Point Location
        {
            get { return m_location; }
            set { m_location = value; }
        }

        public ISFXDesignerHostService ELDEVEXDesignerHost
        {
            get { return m_designerHost; }
            set { m_designerHost = value; }
        }

        public void Initialize(Form externalPreviewForm)
        {
        }

        public void SetPrefix(string prefix)
        {
        }

        public void LoadConfigFile(string configXml, Assembly wizardXmlAssembly)
        {
        }

        public void LoadPreview(MemoryStream stream, EventHandler createObjectDelegate)
        {
            m_preview = stream.ToArray();
        }

        public void UnLoadPreview()
        {
            m_preview = null;
        }

        public MemoryStream GetPreviewStream(bool accepted)
        {
            if (!accepted || m_preview == null)
                return null;
            return new MemoryStream(m_preview);
        }

        public bool RaiseComponentChanged(bool accepted)
        {
            return accepted;
        }

        public void ReloadCurrentPage()
        {
        }

        public void CloseComponentPreview()
        {
        }

        public bool ShowModal(IWin32Window owner)
        {
            using (Form form = new Form())
            {
                form.Text = "Chart Wizard";
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.MinimizeBox = form.MaximizeBox = form.ShowInTaskbar = false;
                form.ClientSize = new Size(300, 70);
                if (m_location.IsEmpty)
                    form.StartPosition = FormStartPosition.CenterScreen;
                else
                {
                    form.StartPosition = FormStartPosition.Manual;
                    form.Location = m_location;
                }
                Button ok = new Button();
                ok.Text = "OK";
                ok.DialogResult = DialogResult.OK;
                ok.Location = new Point(130, 35);
                Button cancel = new Button();
                cancel.Text = "Cancel";
                cancel.DialogResult = DialogResult.Cancel;
                cancel.Location = new Point(215, 35);
                form.Controls.Add(ok);
                form.Controls.Add(cancel);
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                return form.ShowDialog(owner) == DialogResult.OK;
            }
        }

        public void Dispose()
        {
            m_preview = null;
        }
    }
}
