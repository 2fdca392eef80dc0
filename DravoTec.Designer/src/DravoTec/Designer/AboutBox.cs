/*
 * Shows a borderless, movable about dialog with the file version, licensee name and company, and
 * licence details when needed. The constructor loads two background bitmaps, and Dispose releases
 * them. Init must be called with a control before the dialog is shown, or the labels keep their
 * placeholder text. When the host service's licence has no serial, the serial, message and expiry
 * come by reflection from a product licence object. The version and serial labels highlight on
 * hover and copy their text on click.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using SysaVo.Wizard;

namespace DravoTec.Designer {
    internal partial class AboutBox : SysaVo.Designer.ShadowedForm {
        Bitmap m_backgroundHeader;
        Bitmap m_backgroundHorizontalRepeater;

        ISFXDesignerHostService m_eldevexDesignerHost;

        public AboutBox(ISFXDesignerHostService eldevexDesignerHost) {
            m_eldevexDesignerHost = eldevexDesignerHost;
            InitializeComponent();

            m_backgroundHeader = UtilsDesign.LoadDesignerBitmap("AboutHeader.png");
            m_backgroundHorizontalRepeater = UtilsDesign.LoadDesignerBitmap("AboutHorizontalRepeater.png");

            Moveable = true;
            CaptionVisible = false;
            MovingHandleHeight = 80;
        }

        /// <summary>
        /// The bitmaps are released here together with the container that owns the tooltip.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }

            m_backgroundHeader.Dispose();
            m_backgroundHorizontalRepeater.Dispose();

            base.Dispose(disposing);
        }

        internal void Init(object control) {
            System.Reflection.Assembly assembly = control.GetType().Assembly;
            System.Diagnostics.FileVersionInfo versionInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(assembly.Location);
            m_version.Text = string.Format("{0}.{1}.{2}.{3}", versionInfo.FileMajorPart, versionInfo.FileMinorPart, versionInfo.FileBuildPart, versionInfo.FilePrivatePart);

            LicenseInfo license = m_eldevexDesignerHost.ReadLicense();
            m_company.Text = license.Company;
            m_userName.Text = license.UserName;

            // This path runs only when the host licence has no serial. Properties are read by
            // name, so the product licence type must expose Serial, Message, Expires,
            // DaysRemaining and Expired.
            if (license.Serial == null) {
                Type productLicenseType;
                object productLicense;
                ChartDesigner.GetProductLicense(control, out productLicenseType, out productLicense);
                license.Serial = (string)productLicenseType.InvokeMember("Serial", BindingFlags.GetProperty, null, productLicense, null);
                m_serial.Text = license.Serial;

                license.Message = (string)productLicenseType.InvokeMember("Message", BindingFlags.GetProperty, null, productLicense, null);
                if (license.Message != null) {
                    m_message.Visible = true;
                    m_message.Text = license.Message;
                }

                // The expiry appears only alongside a message, and only for licences that expire.
                if (license.Message != null) {
                    bool expires = (bool)productLicenseType.InvokeMember("Expires", BindingFlags.GetProperty, null, productLicense, null);
                    if (expires) {
                        // The message label sits on the same row, so the expiry text follows
                        // straight after it.
                        m_expiration.Left = m_message.Right;
                        m_expiration.Visible = true;

                        int daysRemaining = (int)productLicenseType.InvokeMember("DaysRemaining", BindingFlags.GetProperty, null, productLicense, null);
                        bool expired = (bool)productLicenseType.InvokeMember("Expired", BindingFlags.GetProperty, null, productLicense, null);
                        if (expired) {
                            // DaysRemaining is negated here, so a value of -3 reads " - Expired 3
                            // days ago -".
                            m_expiration.Text = string.Format(" - Expired {0} days ago -", -daysRemaining);
                        } else {
                            m_expiration.Text = string.Format(" - {0} days remaining -", daysRemaining);
                        }
                    }
                }
            }
        }

        protected override Font CaptionFont {
            get {
                return Font;
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e) {
            base.OnPaintBackground(e);

            // The repeater is tiled to the right of the header until the client width is covered.
            // With a 300-wide header and a 50-wide repeater in the 592-wide client, tiles land at
            // 300, 350, and so on up to 550.
            e.Graphics.DrawImageUnscaled(m_backgroundHeader, 0, 0);

            Rectangle rect = ClientRectangle;

            int x = m_backgroundHeader.Width;
            while (x < rect.Width) {
                e.Graphics.DrawImageUnscaled(m_backgroundHorizontalRepeater, x, 0);
                x += m_backgroundHorizontalRepeater.Width;
            }

            // Fills with BackColor the area below the header and to the right of its width.
            rect = new Rectangle(m_backgroundHeader.Width, m_backgroundHeader.Height, rect.Width - m_backgroundHeader.Width, rect.Height - m_backgroundHeader.Height);
            using (Brush brush = new SolidBrush(BackColor)) {
                e.Graphics.FillRectangle(brush, rect);
            }
        }

        /// <summary>
        /// base.OnPaint is not called, so the form's Paint event is not raised.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e) {
        }

        void OnLinkCloseClicked(object sender, LinkLabelLinkClickedEventArgs e) {
            Close();
        }

        void OnSelectableLabelMouseEnter(object sender, EventArgs e) {
            Control control = (Control)sender;
            control.BackColor = SystemColors.Highlight;
            control.ForeColor = SystemColors.HighlightText;
        }

        void OnSelectableLabelMouseLeave(object sender, EventArgs e) {
            Control control = (Control)sender;
            control.BackColor = Color.Transparent;
            control.ForeColor = ForeColor;
        }

        void OnCopyClick(object sender, EventArgs e) {
            Control control = (Control)sender;

            DataObject data = new DataObject();
            data.SetData(DataFormats.UnicodeText, control.Text);
            // Passing true keeps the text on the clipboard after the application exits.
            Clipboard.SetDataObject(data, true);
        }

        void OnPanelPaint(object sender, PaintEventArgs e) {
            Rectangle rect = m_panel.ClientRectangle;
            // DrawRectangle covers width+1 by height+1 pixels, so the rectangle is shrunk by one
            // pixel. Otherwise the right and bottom edges of the 515×110 panel would be clipped.
            rect.Width -= 1;
            rect.Height -= 1;

            using (Pen pen = new Pen(Color.FromArgb(178, 178, 178))) {
                e.Graphics.DrawRectangle(pen, rect);
            }
        }
    }
}
