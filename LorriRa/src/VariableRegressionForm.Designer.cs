namespace LorriRa
{
    partial class VariableRegressionForm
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
            this.labelSelectedX = new System.Windows.Forms.Label();
            this.btnSelectX = new System.Windows.Forms.Button();
            this.btnDeselectX = new System.Windows.Forms.Button();
            this.listViewRightX = new System.Windows.Forms.ListView();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOptions = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.comboBoxGroup_Column = new System.Windows.Forms.ComboBox();
            this.btnSelectY = new System.Windows.Forms.Button();
            this.btnDeselectY = new System.Windows.Forms.Button();
            this.labelSelectedY = new System.Windows.Forms.Label();
            this.listViewRightY = new System.Windows.Forms.ListView();
            this.listViewLeft = new System.Windows.Forms.ListView();
            this.labelVariables = new System.Windows.Forms.Label();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.errorProvider2 = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider2)).BeginInit();
            this.SuspendLayout();
            // 
            // labelSelectedX
            // 
            this.labelSelectedX.AutoSize = true;
            this.labelSelectedX.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelSelectedX.Location = new System.Drawing.Point(415, 174);
            this.labelSelectedX.Name = "labelSelectedX";
            this.labelSelectedX.Size = new System.Drawing.Size(263, 29);
            this.labelSelectedX.TabIndex = 74;
            this.labelSelectedX.Text = "Independent Variable";
            this.labelSelectedX.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnSelectX
            // 
            this.btnSelectX.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSelectX.Location = new System.Drawing.Point(295, 215);
            this.btnSelectX.Name = "btnSelectX";
            this.btnSelectX.Size = new System.Drawing.Size(95, 40);
            this.btnSelectX.TabIndex = 73;
            this.btnSelectX.Text = ">>";
            this.btnSelectX.UseVisualStyleBackColor = true;
            this.btnSelectX.Click += new System.EventHandler(this.btnSelectX_Click);
            // 
            // btnDeselectX
            // 
            this.btnDeselectX.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDeselectX.Location = new System.Drawing.Point(295, 277);
            this.btnDeselectX.Name = "btnDeselectX";
            this.btnDeselectX.Size = new System.Drawing.Size(95, 40);
            this.btnDeselectX.TabIndex = 72;
            this.btnDeselectX.Text = "<<";
            this.btnDeselectX.UseVisualStyleBackColor = true;
            this.btnDeselectX.Click += new System.EventHandler(this.btnDeselectX_Click);
            // 
            // listViewRightX
            // 
            this.listViewRightX.Location = new System.Drawing.Point(420, 215);
            this.listViewRightX.Name = "listViewRightX";
            this.listViewRightX.Size = new System.Drawing.Size(244, 102);
            this.listViewRightX.TabIndex = 71;
            this.listViewRightX.UseCompatibleStateImageBehavior = false;
            this.listViewRightX.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listViewRightX_MouseDoubleClick);
            // 
            // btnCancel
            // 
            this.btnCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCancel.Location = new System.Drawing.Point(577, 427);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(95, 40);
            this.btnCancel.TabIndex = 70;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOptions
            // 
            this.btnOptions.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnOptions.Location = new System.Drawing.Point(299, 427);
            this.btnOptions.Name = "btnOptions";
            this.btnOptions.Size = new System.Drawing.Size(95, 40);
            this.btnOptions.TabIndex = 69;
            this.btnOptions.Text = "Options";
            this.btnOptions.UseVisualStyleBackColor = true;
            this.btnOptions.Click += new System.EventHandler(this.btnOptions_Click);
            // 
            // btnOK
            // 
            this.btnOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnOK.Location = new System.Drawing.Point(424, 427);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(95, 40);
            this.btnOK.TabIndex = 68;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(416, 329);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(264, 20);
            this.label2.TabIndex = 67;
            this.label2.Text = "Select Group Column (Optional)";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // comboBoxGroup_Column
            // 
            this.comboBoxGroup_Column.FormattingEnabled = true;
            this.comboBoxGroup_Column.Location = new System.Drawing.Point(424, 361);
            this.comboBoxGroup_Column.Name = "comboBoxGroup_Column";
            this.comboBoxGroup_Column.Size = new System.Drawing.Size(244, 28);
            this.comboBoxGroup_Column.TabIndex = 66;
            // 
            // btnSelectY
            // 
            this.btnSelectY.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSelectY.Location = new System.Drawing.Point(295, 60);
            this.btnSelectY.Name = "btnSelectY";
            this.btnSelectY.Size = new System.Drawing.Size(95, 40);
            this.btnSelectY.TabIndex = 65;
            this.btnSelectY.Text = ">>";
            this.btnSelectY.UseVisualStyleBackColor = true;
            this.btnSelectY.Click += new System.EventHandler(this.btnSelectY_Click);
            // 
            // btnDeselectY
            // 
            this.btnDeselectY.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDeselectY.Location = new System.Drawing.Point(295, 122);
            this.btnDeselectY.Name = "btnDeselectY";
            this.btnDeselectY.Size = new System.Drawing.Size(95, 40);
            this.btnDeselectY.TabIndex = 64;
            this.btnDeselectY.Text = "<<";
            this.btnDeselectY.UseVisualStyleBackColor = true;
            this.btnDeselectY.Click += new System.EventHandler(this.btnDeselectY_Click);
            // 
            // labelSelectedY
            // 
            this.labelSelectedY.AutoSize = true;
            this.labelSelectedY.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelSelectedY.Location = new System.Drawing.Point(415, 19);
            this.labelSelectedY.Name = "labelSelectedY";
            this.labelSelectedY.Size = new System.Drawing.Size(245, 29);
            this.labelSelectedY.TabIndex = 63;
            this.labelSelectedY.Text = "Dependent Variable";
            this.labelSelectedY.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // listViewRightY
            // 
            this.listViewRightY.Location = new System.Drawing.Point(420, 60);
            this.listViewRightY.Name = "listViewRightY";
            this.listViewRightY.Size = new System.Drawing.Size(244, 102);
            this.listViewRightY.TabIndex = 62;
            this.listViewRightY.UseCompatibleStateImageBehavior = false;
            this.listViewRightY.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listViewRightY_MouseDoubleClick);
            // 
            // listViewLeft
            // 
            this.listViewLeft.Location = new System.Drawing.Point(25, 60);
            this.listViewLeft.Name = "listViewLeft";
            this.listViewLeft.Size = new System.Drawing.Size(244, 407);
            this.listViewLeft.TabIndex = 61;
            this.listViewLeft.UseCompatibleStateImageBehavior = false;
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
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // errorProvider2
            // 
            this.errorProvider2.ContainerControl = this;
            // 
            // VariableRegressionForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(693, 482);
            this.Controls.Add(this.labelSelectedX);
            this.Controls.Add(this.btnSelectX);
            this.Controls.Add(this.btnDeselectX);
            this.Controls.Add(this.listViewRightX);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOptions);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.comboBoxGroup_Column);
            this.Controls.Add(this.btnSelectY);
            this.Controls.Add(this.btnDeselectY);
            this.Controls.Add(this.labelSelectedY);
            this.Controls.Add(this.listViewRightY);
            this.Controls.Add(this.listViewLeft);
            this.Controls.Add(this.labelVariables);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "VariableRegressionForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "VariableRegressionForm";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider2)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label labelSelectedX;
        private System.Windows.Forms.Button btnSelectX;
        private System.Windows.Forms.Button btnDeselectX;
        private System.Windows.Forms.ListView listViewRightX;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOptions;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox comboBoxGroup_Column;
        private System.Windows.Forms.Button btnSelectY;
        private System.Windows.Forms.Button btnDeselectY;
        private System.Windows.Forms.Label labelSelectedY;
        private System.Windows.Forms.ListView listViewRightY;
        private System.Windows.Forms.ListView listViewLeft;
        private System.Windows.Forms.Label labelVariables;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private System.Windows.Forms.ErrorProvider errorProvider2;
    }
}
