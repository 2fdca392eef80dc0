namespace LorriRa
{
    partial class BackAocSelectionForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            this.components = new System.ComponentModel.Container();
            this.labelVariables = new System.Windows.Forms.Label();
            this.listViewLeft = new System.Windows.Forms.ListView();
            this.btnSelect1 = new System.Windows.Forms.Button();
            this.btnDeselect1 = new System.Windows.Forms.Button();
            this.labelSample1 = new System.Windows.Forms.Label();
            this.listViewRight1 = new System.Windows.Forms.ListView();
            this.btnSelect2 = new System.Windows.Forms.Button();
            this.btnDeselect2 = new System.Windows.Forms.Button();
            this.labelSample2 = new System.Windows.Forms.Label();
            this.listViewRight2 = new System.Windows.Forms.ListView();
            this.label2 = new System.Windows.Forms.Label();
            this.comboBoxGroup_Column = new System.Windows.Forms.ComboBox();
            this.labelGroup1 = new System.Windows.Forms.Label();
            this.comboBoxGroup1 = new System.Windows.Forms.ComboBox();
            this.labelGroup2 = new System.Windows.Forms.Label();
            this.comboBoxGroup2 = new System.Windows.Forms.ComboBox();
            this.btnOptions = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.errorProvider2 = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider2)).BeginInit();
            this.SuspendLayout();
            // 
            // labelVariables
            // 
            this.labelVariables.AutoSize = true;
            this.labelVariables.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelVariables.Location = new System.Drawing.Point(32, 19);
            this.labelVariables.Name = "labelVariables";
            this.labelVariables.Size = new System.Drawing.Size(237, 29);
            this.labelVariables.TabIndex = 60;
            this.labelVariables.Text = "Available Variables";
            this.labelVariables.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // listViewLeft
            // 
            this.listViewLeft.Location = new System.Drawing.Point(25, 60);
            this.listViewLeft.Name = "listViewLeft";
            this.listViewLeft.Size = new System.Drawing.Size(244, 517);
            this.listViewLeft.TabIndex = 61;
            this.listViewLeft.UseCompatibleStateImageBehavior = false;
            // 
            // btnSelect1
            // 
            this.btnSelect1.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSelect1.Location = new System.Drawing.Point(295, 60);
            this.btnSelect1.Name = "btnSelect1";
            this.btnSelect1.Size = new System.Drawing.Size(95, 40);
            this.btnSelect1.TabIndex = 62;
            this.btnSelect1.Text = ">>";
            this.btnSelect1.UseVisualStyleBackColor = true;
            this.btnSelect1.Click += new System.EventHandler(this.btnSelect1_Click);
            // 
            // btnDeselect1
            // 
            this.btnDeselect1.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDeselect1.Location = new System.Drawing.Point(295, 122);
            this.btnDeselect1.Name = "btnDeselect1";
            this.btnDeselect1.Size = new System.Drawing.Size(95, 40);
            this.btnDeselect1.TabIndex = 63;
            this.btnDeselect1.Text = "<<";
            this.btnDeselect1.UseVisualStyleBackColor = true;
            this.btnDeselect1.Click += new System.EventHandler(this.btnDeselect1_Click);
            // 
            // labelSample1
            // 
            this.labelSample1.AutoSize = true;
            this.labelSample1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelSample1.Location = new System.Drawing.Point(415, 19);
            this.labelSample1.Name = "labelSample1";
            this.labelSample1.Size = new System.Drawing.Size(263, 29);
            this.labelSample1.TabIndex = 64;
            this.labelSample1.Text = "Sample 1";
            this.labelSample1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // listViewRight1
            // 
            this.listViewRight1.Location = new System.Drawing.Point(420, 60);
            this.listViewRight1.Name = "listViewRight1";
            this.listViewRight1.Size = new System.Drawing.Size(244, 102);
            this.listViewRight1.TabIndex = 65;
            this.listViewRight1.UseCompatibleStateImageBehavior = false;
            this.listViewRight1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listViewRight1_MouseDoubleClick);
            // 
            // btnSelect2
            // 
            this.btnSelect2.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSelect2.Location = new System.Drawing.Point(295, 215);
            this.btnSelect2.Name = "btnSelect2";
            this.btnSelect2.Size = new System.Drawing.Size(95, 40);
            this.btnSelect2.TabIndex = 66;
            this.btnSelect2.Text = ">>";
            this.btnSelect2.UseVisualStyleBackColor = true;
            this.btnSelect2.Click += new System.EventHandler(this.btnSelect2_Click);
            // 
            // btnDeselect2
            // 
            this.btnDeselect2.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDeselect2.Location = new System.Drawing.Point(295, 277);
            this.btnDeselect2.Name = "btnDeselect2";
            this.btnDeselect2.Size = new System.Drawing.Size(95, 40);
            this.btnDeselect2.TabIndex = 67;
            this.btnDeselect2.Text = "<<";
            this.btnDeselect2.UseVisualStyleBackColor = true;
            this.btnDeselect2.Click += new System.EventHandler(this.btnDeselect2_Click);
            // 
            // labelSample2
            // 
            this.labelSample2.AutoSize = true;
            this.labelSample2.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelSample2.Location = new System.Drawing.Point(415, 174);
            this.labelSample2.Name = "labelSample2";
            this.labelSample2.Size = new System.Drawing.Size(263, 29);
            this.labelSample2.TabIndex = 68;
            this.labelSample2.Text = "Sample 2";
            this.labelSample2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // listViewRight2
            // 
            this.listViewRight2.Location = new System.Drawing.Point(420, 215);
            this.listViewRight2.Name = "listViewRight2";
            this.listViewRight2.Size = new System.Drawing.Size(244, 102);
            this.listViewRight2.TabIndex = 69;
            this.listViewRight2.UseCompatibleStateImageBehavior = false;
            this.listViewRight2.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listViewRight2_MouseDoubleClick);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(400, 329);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(290, 20);
            this.label2.TabIndex = 70;
            this.label2.Text = "Or Split Sample 1 by Group Column";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // comboBoxGroup_Column
            // 
            this.comboBoxGroup_Column.FormattingEnabled = true;
            this.comboBoxGroup_Column.Location = new System.Drawing.Point(424, 361);
            this.comboBoxGroup_Column.Name = "comboBoxGroup_Column";
            this.comboBoxGroup_Column.Size = new System.Drawing.Size(244, 28);
            this.comboBoxGroup_Column.TabIndex = 71;
            this.comboBoxGroup_Column.SelectedIndexChanged += new System.EventHandler(this.comboBoxGroup_Column_SelectedIndexChanged);
            // 
            // labelGroup1
            // 
            this.labelGroup1.AutoSize = true;
            this.labelGroup1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelGroup1.Location = new System.Drawing.Point(295, 413);
            this.labelGroup1.Name = "labelGroup1";
            this.labelGroup1.Size = new System.Drawing.Size(125, 20);
            this.labelGroup1.TabIndex = 72;
            this.labelGroup1.Text = "Sample 1 Group";
            // 
            // comboBoxGroup1
            // 
            this.comboBoxGroup1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxGroup1.FormattingEnabled = true;
            this.comboBoxGroup1.Location = new System.Drawing.Point(424, 410);
            this.comboBoxGroup1.Name = "comboBoxGroup1";
            this.comboBoxGroup1.Size = new System.Drawing.Size(244, 28);
            this.comboBoxGroup1.TabIndex = 73;
            // 
            // labelGroup2
            // 
            this.labelGroup2.AutoSize = true;
            this.labelGroup2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelGroup2.Location = new System.Drawing.Point(295, 459);
            this.labelGroup2.Name = "labelGroup2";
            this.labelGroup2.Size = new System.Drawing.Size(125, 20);
            this.labelGroup2.TabIndex = 74;
            this.labelGroup2.Text = "Sample 2 Group";
            // 
            // comboBoxGroup2
            // 
            this.comboBoxGroup2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxGroup2.FormattingEnabled = true;
            this.comboBoxGroup2.Location = new System.Drawing.Point(424, 456);
            this.comboBoxGroup2.Name = "comboBoxGroup2";
            this.comboBoxGroup2.Size = new System.Drawing.Size(244, 28);
            this.comboBoxGroup2.TabIndex = 75;
            // 
            // btnOptions
            // 
            this.btnOptions.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnOptions.Location = new System.Drawing.Point(299, 537);
            this.btnOptions.Name = "btnOptions";
            this.btnOptions.Size = new System.Drawing.Size(95, 40);
            this.btnOptions.TabIndex = 76;
            this.btnOptions.Text = "Options";
            this.btnOptions.UseVisualStyleBackColor = true;
            this.btnOptions.Click += new System.EventHandler(this.btnOptions_Click);
            // 
            // btnOK
            // 
            this.btnOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnOK.Location = new System.Drawing.Point(424, 537);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(95, 40);
            this.btnOK.TabIndex = 77;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCancel.Location = new System.Drawing.Point(577, 537);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(95, 40);
            this.btnCancel.TabIndex = 78;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // errorProvider2
            // 
            this.errorProvider2.ContainerControl = this;
            // 
            // BackAocSelectionForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(693, 592);
            this.Controls.Add(this.labelVariables);
            this.Controls.Add(this.listViewLeft);
            this.Controls.Add(this.btnSelect1);
            this.Controls.Add(this.btnDeselect1);
            this.Controls.Add(this.labelSample1);
            this.Controls.Add(this.listViewRight1);
            this.Controls.Add(this.btnSelect2);
            this.Controls.Add(this.btnDeselect2);
            this.Controls.Add(this.labelSample2);
            this.Controls.Add(this.listViewRight2);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.comboBoxGroup_Column);
            this.Controls.Add(this.labelGroup1);
            this.Controls.Add(this.comboBoxGroup1);
            this.Controls.Add(this.labelGroup2);
            this.Controls.Add(this.comboBoxGroup2);
            this.Controls.Add(this.btnOptions);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BackAocSelectionForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "BackAocSelectionForm";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider2)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label labelVariables;
        private System.Windows.Forms.ListView listViewLeft;
        private System.Windows.Forms.Button btnSelect1;
        private System.Windows.Forms.Button btnDeselect1;
        private System.Windows.Forms.Label labelSample1;
        private System.Windows.Forms.ListView listViewRight1;
        private System.Windows.Forms.Button btnSelect2;
        private System.Windows.Forms.Button btnDeselect2;
        private System.Windows.Forms.Label labelSample2;
        private System.Windows.Forms.ListView listViewRight2;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox comboBoxGroup_Column;
        private System.Windows.Forms.Label labelGroup1;
        private System.Windows.Forms.ComboBox comboBoxGroup1;
        private System.Windows.Forms.Label labelGroup2;
        private System.Windows.Forms.ComboBox comboBoxGroup2;
        private System.Windows.Forms.Button btnOptions;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private System.Windows.Forms.ErrorProvider errorProvider2;
    }
}
