namespace LorriRa
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using System.ComponentModel;

    partial class ConfLevel_SWForm : Form
    {

        private IContainer components = null;
        private GroupBox groupBoxConfCoef;
        private RadioButton radioButton90;
        private RadioButton radioButton95;
        private RadioButton radioButton99;
        private GroupBox groupBoxGOF_Method;
        private RadioButton radioButtonLilliefors;
        private RadioButton radioButtonSW;
        private GroupBox groupBoxGroupGraphs;
        private RadioButton radioButtonGroupGraphs;
        private RadioButton radioButtonIndividualGraphs;
        private Button btnCancel;
        private Button btnOK;
        private TableLayoutPanel tableLayoutPanel1;
        private TableLayoutPanel tableLayoutPanel2;
        private TableLayoutPanel tableLayoutPanel3;
        private TableLayoutPanel tableLayoutPanel4;
        private TableLayoutPanel tableLayoutPanel5;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBoxConfCoef = new System.Windows.Forms.GroupBox();
            this.radioButton90 = new System.Windows.Forms.RadioButton();
            this.radioButton95 = new System.Windows.Forms.RadioButton();
            this.radioButton99 = new System.Windows.Forms.RadioButton();
            this.groupBoxGOF_Method = new System.Windows.Forms.GroupBox();
            this.radioButtonLilliefors = new System.Windows.Forms.RadioButton();
            this.radioButtonSW = new System.Windows.Forms.RadioButton();
            this.groupBoxGroupGraphs = new System.Windows.Forms.GroupBox();
            this.radioButtonGroupGraphs = new System.Windows.Forms.RadioButton();
            this.radioButtonIndividualGraphs = new System.Windows.Forms.RadioButton();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel5 = new System.Windows.Forms.TableLayoutPanel();
            this.groupBoxConfCoef.SuspendLayout();
            this.groupBoxGOF_Method.SuspendLayout();
            this.groupBoxGroupGraphs.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.tableLayoutPanel4.SuspendLayout();
            this.tableLayoutPanel5.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxConfCoef
            // 
            this.groupBoxConfCoef.Controls.Add(this.tableLayoutPanel1);
            this.groupBoxConfCoef.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxConfCoef.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBoxConfCoef.Location = new System.Drawing.Point(10, 10);
            this.groupBoxConfCoef.Margin = new System.Windows.Forms.Padding(10);
            this.groupBoxConfCoef.Name = "groupBoxConfCoef";
            this.groupBoxConfCoef.Padding = new System.Windows.Forms.Padding(10);
            this.groupBoxConfCoef.Size = new System.Drawing.Size(340, 54);
            this.groupBoxConfCoef.TabIndex = 90;
            this.groupBoxConfCoef.TabStop = false;
            this.groupBoxConfCoef.Text = "Select Confidence Coefficient";
            // 
            // radioButton90
            // 
            this.radioButton90.AutoSize = true;
            this.radioButton90.Dock = System.Windows.Forms.DockStyle.Fill;
            this.radioButton90.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radioButton90.Location = new System.Drawing.Point(214, 2);
            this.radioButton90.Margin = new System.Windows.Forms.Padding(2);
            this.radioButton90.Name = "radioButton90";
            this.radioButton90.Size = new System.Drawing.Size(104, 17);
            this.radioButton90.TabIndex = 5;
            this.radioButton90.TabStop = true;
            this.radioButton90.Text = "90%";
            this.radioButton90.UseVisualStyleBackColor = true;
            this.radioButton90.CheckedChanged += new System.EventHandler(this.radioButton90_CheckedChanged);
            // 
            // radioButton95
            // 
            this.radioButton95.AutoSize = true;
            this.radioButton95.Dock = System.Windows.Forms.DockStyle.Fill;
            this.radioButton95.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radioButton95.Location = new System.Drawing.Point(108, 2);
            this.radioButton95.Margin = new System.Windows.Forms.Padding(2);
            this.radioButton95.Name = "radioButton95";
            this.radioButton95.Size = new System.Drawing.Size(102, 17);
            this.radioButton95.TabIndex = 4;
            this.radioButton95.TabStop = true;
            this.radioButton95.Text = "95%";
            this.radioButton95.UseVisualStyleBackColor = true;
            this.radioButton95.CheckedChanged += new System.EventHandler(this.radioButton95_CheckedChanged);
            // 
            // radioButton99
            // 
            this.radioButton99.AutoSize = true;
            this.radioButton99.Dock = System.Windows.Forms.DockStyle.Fill;
            this.radioButton99.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radioButton99.Location = new System.Drawing.Point(2, 2);
            this.radioButton99.Margin = new System.Windows.Forms.Padding(2);
            this.radioButton99.Name = "radioButton99";
            this.radioButton99.Size = new System.Drawing.Size(102, 17);
            this.radioButton99.TabIndex = 2;
            this.radioButton99.TabStop = true;
            this.radioButton99.Text = "99%";
            this.radioButton99.UseVisualStyleBackColor = true;
            this.radioButton99.CheckedChanged += new System.EventHandler(this.radioButton99_CheckedChanged);
            // 
            // groupBoxGOF_Method
            // 
            this.groupBoxGOF_Method.Controls.Add(this.tableLayoutPanel2);
            this.groupBoxGOF_Method.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxGOF_Method.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBoxGOF_Method.Location = new System.Drawing.Point(10, 84);
            this.groupBoxGOF_Method.Margin = new System.Windows.Forms.Padding(10);
            this.groupBoxGOF_Method.Name = "groupBoxGOF_Method";
            this.groupBoxGOF_Method.Padding = new System.Windows.Forms.Padding(10);
            this.groupBoxGOF_Method.Size = new System.Drawing.Size(340, 54);
            this.groupBoxGOF_Method.TabIndex = 91;
            this.groupBoxGOF_Method.TabStop = false;
            this.groupBoxGOF_Method.Text = "Select GOF Method";
            // 
            // radioButtonLilliefors
            // 
            this.radioButtonLilliefors.AutoSize = true;
            this.radioButtonLilliefors.Dock = System.Windows.Forms.DockStyle.Fill;
            this.radioButtonLilliefors.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radioButtonLilliefors.Location = new System.Drawing.Point(162, 2);
            this.radioButtonLilliefors.Margin = new System.Windows.Forms.Padding(2);
            this.radioButtonLilliefors.Name = "radioButtonLilliefors";
            this.radioButtonLilliefors.Size = new System.Drawing.Size(156, 17);
            this.radioButtonLilliefors.TabIndex = 4;
            this.radioButtonLilliefors.TabStop = true;
            this.radioButtonLilliefors.Text = "Lilliefors";
            this.radioButtonLilliefors.UseVisualStyleBackColor = true;
            this.radioButtonLilliefors.CheckedChanged += new System.EventHandler(this.radioButtonLilliefors_CheckedChanged);
            // 
            // radioButtonSW
            // 
            this.radioButtonSW.AutoSize = true;
            this.radioButtonSW.Dock = System.Windows.Forms.DockStyle.Fill;
            this.radioButtonSW.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radioButtonSW.Location = new System.Drawing.Point(2, 2);
            this.radioButtonSW.Margin = new System.Windows.Forms.Padding(2);
            this.radioButtonSW.Name = "radioButtonSW";
            this.radioButtonSW.Size = new System.Drawing.Size(156, 17);
            this.radioButtonSW.TabIndex = 2;
            this.radioButtonSW.TabStop = true;
            this.radioButtonSW.Text = "Shapiro-Wilk";
            this.radioButtonSW.UseVisualStyleBackColor = true;
            this.radioButtonSW.CheckedChanged += new System.EventHandler(this.radioButtonSW_CheckedChanged);
            // 
            // groupBoxGroupGraphs
            // 
            this.groupBoxGroupGraphs.Controls.Add(this.tableLayoutPanel3);
            this.groupBoxGroupGraphs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxGroupGraphs.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBoxGroupGraphs.Location = new System.Drawing.Point(10, 158);
            this.groupBoxGroupGraphs.Margin = new System.Windows.Forms.Padding(10, 10, 10, 8);
            this.groupBoxGroupGraphs.Name = "groupBoxGroupGraphs";
            this.groupBoxGroupGraphs.Padding = new System.Windows.Forms.Padding(10);
            this.groupBoxGroupGraphs.Size = new System.Drawing.Size(340, 56);
            this.groupBoxGroupGraphs.TabIndex = 92;
            this.groupBoxGroupGraphs.TabStop = false;
            this.groupBoxGroupGraphs.Text = "Graphs by Groups";
            // 
            // radioButtonGroupGraphs
            // 
            this.radioButtonGroupGraphs.AutoSize = true;
            this.radioButtonGroupGraphs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.radioButtonGroupGraphs.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radioButtonGroupGraphs.Location = new System.Drawing.Point(162, 2);
            this.radioButtonGroupGraphs.Margin = new System.Windows.Forms.Padding(2);
            this.radioButtonGroupGraphs.Name = "radioButtonGroupGraphs";
            this.radioButtonGroupGraphs.Size = new System.Drawing.Size(156, 19);
            this.radioButtonGroupGraphs.TabIndex = 4;
            this.radioButtonGroupGraphs.TabStop = true;
            this.radioButtonGroupGraphs.Text = "Group Graphs";
            this.radioButtonGroupGraphs.UseVisualStyleBackColor = true;
            this.radioButtonGroupGraphs.CheckedChanged += new System.EventHandler(this.radioButtonGroupGraphs_CheckedChanged);
            // 
            // radioButtonIndividualGraphs
            // 
            this.radioButtonIndividualGraphs.AutoSize = true;
            this.radioButtonIndividualGraphs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.radioButtonIndividualGraphs.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radioButtonIndividualGraphs.Location = new System.Drawing.Point(2, 2);
            this.radioButtonIndividualGraphs.Margin = new System.Windows.Forms.Padding(2);
            this.radioButtonIndividualGraphs.Name = "radioButtonIndividualGraphs";
            this.radioButtonIndividualGraphs.Size = new System.Drawing.Size(156, 19);
            this.radioButtonIndividualGraphs.TabIndex = 2;
            this.radioButtonIndividualGraphs.TabStop = true;
            this.radioButtonIndividualGraphs.Text = "Individual Graphs";
            this.radioButtonIndividualGraphs.UseVisualStyleBackColor = true;
            this.radioButtonIndividualGraphs.CheckedChanged += new System.EventHandler(this.radioButtonIndividualGraphs_CheckedChanged);
            // 
            // btnCancel
            // 
            this.btnCancel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.btnCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCancel.Location = new System.Drawing.Point(250, 11);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(7, 7, 18, 12);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(86, 24);
            this.btnCancel.TabIndex = 104;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.btnOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnOK.Location = new System.Drawing.Point(150, 11);
            this.btnOK.Margin = new System.Windows.Forms.Padding(7, 7, 7, 12);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(86, 24);
            this.btnOK.TabIndex = 103;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.Controls.Add(this.radioButton90, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.radioButton99, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.radioButton95, 1, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(10, 23);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(320, 21);
            this.tableLayoutPanel1.TabIndex = 105;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 2;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel2.Controls.Add(this.radioButtonLilliefors, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.radioButtonSW, 0, 0);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(10, 23);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 1;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(320, 21);
            this.tableLayoutPanel2.TabIndex = 106;
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.ColumnCount = 2;
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel3.Controls.Add(this.radioButtonGroupGraphs, 1, 0);
            this.tableLayoutPanel3.Controls.Add(this.radioButtonIndividualGraphs, 0, 0);
            this.tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel3.Location = new System.Drawing.Point(10, 23);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 1;
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel3.Size = new System.Drawing.Size(320, 23);
            this.tableLayoutPanel3.TabIndex = 107;
            // 
            // tableLayoutPanel4
            // 
            this.tableLayoutPanel4.ColumnCount = 3;
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel4.Controls.Add(this.btnOK, 1, 0);
            this.tableLayoutPanel4.Controls.Add(this.btnCancel, 2, 0);
            this.tableLayoutPanel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel4.Location = new System.Drawing.Point(3, 225);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            this.tableLayoutPanel4.RowCount = 1;
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel4.Size = new System.Drawing.Size(354, 47);
            this.tableLayoutPanel4.TabIndex = 105;
            // 
            // tableLayoutPanel5
            // 
            this.tableLayoutPanel5.ColumnCount = 1;
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel5.Controls.Add(this.tableLayoutPanel4, 0, 3);
            this.tableLayoutPanel5.Controls.Add(this.groupBoxConfCoef, 0, 0);
            this.tableLayoutPanel5.Controls.Add(this.groupBoxGOF_Method, 0, 1);
            this.tableLayoutPanel5.Controls.Add(this.groupBoxGroupGraphs, 0, 2);
            this.tableLayoutPanel5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel5.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel5.Name = "tableLayoutPanel5";
            this.tableLayoutPanel5.RowCount = 4;
            this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tableLayoutPanel5.Size = new System.Drawing.Size(360, 275);
            this.tableLayoutPanel5.TabIndex = 106;
            // 
            // ConfLevel_SWForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(360, 275);
            this.Controls.Add(this.tableLayoutPanel5);
            this.Margin = new System.Windows.Forms.Padding(2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConfLevel_SWForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Select Goodness-of-Fit Options";
            this.groupBoxConfCoef.ResumeLayout(false);
            this.groupBoxGOF_Method.ResumeLayout(false);
            this.groupBoxGroupGraphs.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.tableLayoutPanel4.ResumeLayout(false);
            this.tableLayoutPanel5.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
