using System;
using System.Drawing;
using System.Windows.Forms;
using SysaVo.WinForms.Internal;

namespace DravoTec.Designer {
    partial class AboutBox {
        private System.ComponentModel.IContainer components;

        void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            Label label1 = new Label();
            Label label2 = new Label();
            m_company = new Label();
            m_userName = new Label();
            Label label4 = new Label();
            Label label5 = new Label();
            m_serial = new Label();
            Label label6 = new Label();
            m_linkLabelClose = new LinkLabel();
            m_version = new Label();
            m_toolTips = new ToolTip(this.components);
            m_message = new Label();
            m_panel = new Panel();
            Label label7 = new Label();
            Label label8 = new Label();
            m_expiration = new Label();
            m_panel.SuspendLayout();
            this.SuspendLayout();

            label1.AutoSize = true;
            label1.BackColor = System.Drawing.Color.Transparent;
            label1.Font = new Font("Tahoma", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label1.Location = new System.Drawing.Point(131, 270);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(246, 11);
            label1.TabIndex = 5;
            label1.Text = "DravoTec ® is a registered trademark of SysaVo, Inc.";

            label2.AutoSize = true;
            label2.BackColor = Color.Transparent;
            label2.Font = new Font("Tahoma", 6.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            label2.Location = new Point(131, 256);
            label2.Name = "label2";
            label2.Size = new Size(180, 11);
            label2.TabIndex = 6;
            label2.Text = "Copyright © 1993-2013 SysaVo, Inc.";

            label4.BackColor = Color.Transparent;
            label4.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            label4.Location = new Point(3, 66);
            label4.Name = "serialLabel";
            label4.Size = new Size(74, 13);
            label4.TabIndex = 3;
            label4.Text = "Serial #:";
            label4.TextAlign = ContentAlignment.TopRight;

            label5.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            label5.Location = new Point(3, 9);
            label5.Name = "label3";
            label5.Size = new Size(74, 13);
            label5.TabIndex = 12;
            label5.Text = "Name:";
            label5.TextAlign = ContentAlignment.TopRight;

            label6.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            label6.Location = new Point(3, 28);
            label6.Name = "label4";
            label6.Size = new Size(74, 13);
            label6.TabIndex = 13;
            label6.Text = "Company:";
            label6.TextAlign = ContentAlignment.TopRight;

            label7.AutoSize = true;
            label7.BackColor = Color.Transparent;
            label7.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            label7.Location = new Point(38, 122);
            label7.Name = "label5";
            label7.Size = new Size(134, 13);
            label7.TabIndex = 17;
            label7.Text = "This product is licensed to:";

            label8.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            label8.Location = new Point(3, 47);
            label8.Name = "label6";
            label8.Size = new Size(74, 13);
            label8.TabIndex = 18;
            label8.Text = "Version:";
            label8.TextAlign = ContentAlignment.TopRight;

            m_company.AutoSize = true;
            m_company.BackColor = Color.Transparent;
            m_company.Location = new Point(93, 28);
            m_company.Name = "m_company";
            m_company.Size = new Size(52, 13);
            m_company.TabIndex = 11;
            m_company.Text = "Company";

            m_userName.AutoSize = true;
            m_userName.BackColor = Color.Transparent;
            m_userName.Location = new Point(93, 9);
            m_userName.Name = "m_userName";
            m_userName.Size = new Size(56, 13);
            m_userName.TabIndex = 10;
            m_userName.Text = "UserName";

            m_serial.AutoSize = true;
            m_serial.BackColor = Color.Transparent;
            m_serial.Location = new Point(93, 66);
            m_serial.Name = "m_serial";
            m_serial.Size = new Size(20, 13);
            m_serial.TabIndex = 4;
            m_serial.Text = "SN";
            m_toolTips.SetToolTip(m_serial, "Click to Copy");
            m_serial.Click += OnCopyClick;
            m_serial.MouseEnter += OnSelectableLabelMouseEnter;
            m_serial.MouseLeave += OnSelectableLabelMouseLeave;

            m_linkLabelClose.AutoSize = true;
            m_linkLabelClose.BackColor = Color.Transparent;
            m_linkLabelClose.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            m_linkLabelClose.LinkBehavior = LinkBehavior.HoverUnderline;
            m_linkLabelClose.LinkColor = Color.FromArgb(((int)(((byte)(44)))), ((int)(((byte)(146)))), ((int)(((byte)(167)))));
            m_linkLabelClose.Location = new Point(468, 297);
            m_linkLabelClose.Name = "m_linkLabelClose";
            m_linkLabelClose.Size = new Size(84, 13);
            m_linkLabelClose.TabIndex = 14;
            m_linkLabelClose.TabStop = true;
            m_linkLabelClose.Text = "Close Window";
            m_linkLabelClose.LinkClicked += OnLinkCloseClicked;

            m_version.AutoSize = true;
            m_version.BackColor = Color.Transparent;
            m_version.Location = new Point(93, 47);
            m_version.Name = "m_version";
            m_version.Size = new Size(42, 13);
            m_version.TabIndex = 2;
            m_version.Text = "Version";
            m_toolTips.SetToolTip(m_version, "Click to Copy");
            m_version.Click += OnCopyClick;
            m_version.MouseEnter += OnSelectableLabelMouseEnter;
            m_version.MouseLeave += OnSelectableLabelMouseLeave;

            m_toolTips.BackColor = System.Drawing.Color.FromArgb(235, 241, 254);
            m_toolTips.ForeColor = System.Drawing.Color.FromArgb(86, 108, 146);
            m_toolTips.IsBalloon = true;

            m_message.AutoSize = true;
            m_message.BackColor = System.Drawing.Color.Transparent;
            m_message.ForeColor = System.Drawing.Color.DarkRed;
            m_message.Location = new System.Drawing.Point(23, 88);
            m_message.Name = "m_message";
            m_message.Size = new System.Drawing.Size(65, 13);
            m_message.TabIndex = 15;
            m_message.Text = "Trial Version";
            m_message.Visible = false;

            m_panel.BackColor = Color.FromArgb(228, 228, 228);
            m_panel.Controls.Add(m_expiration);
            m_panel.Controls.Add(label8);
            m_panel.Controls.Add(label6);
            m_panel.Controls.Add(label5);
            m_panel.Controls.Add(m_message);
            m_panel.Controls.Add(m_userName);
            m_panel.Controls.Add(m_company);
            m_panel.Controls.Add(label4);
            m_panel.Controls.Add(m_serial);
            m_panel.Controls.Add(m_version);
            m_panel.Location = new Point(37, 138);
            m_panel.Name = "m_panel";
            m_panel.Size = new Size(515, 110);
            m_panel.TabIndex = 16;
            m_panel.Paint += OnPanelPaint;

            m_expiration.AutoSize = true;
            m_expiration.BackColor = Color.Transparent;
            m_expiration.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            m_expiration.ForeColor = Color.DarkRed;
            m_expiration.Location = new Point(431, 88);
            m_expiration.Name = "m_expiration";
            m_expiration.Size = new Size(64, 13);
            m_expiration.TabIndex = 18;
            m_expiration.Text = "Expiration";
            m_expiration.Visible = false;

            AcceptButton = m_linkLabelClose;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            BackColor = Color.FromArgb(194, 194, 194);
            CancelButton = m_linkLabelClose;
            ClientSize = new Size(592, 341);
            Controls.Add(label7);
            Controls.Add(m_panel);
            Controls.Add(m_linkLabelClose);
            Controls.Add(label2);
            Controls.Add(label1);
            DoubleBuffered = true;
            Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            ForeColor = Color.FromArgb(90, 90, 90);
            FormBorderStyle = FormBorderStyle.None;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "AboutBox";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            m_panel.ResumeLayout(false);
            m_panel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        Label m_serial;
        Label m_version;
        Label m_userName;
        Label m_company;
        LinkLabel m_linkLabelClose;
        ToolTip m_toolTips;
        Label m_message;
        Panel m_panel;
        Label m_expiration;
    }
}
