namespace StatisticReportLib
{
    partial class AddNodeForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddNodeForm));
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.bttnOK = new System.Windows.Forms.Button();
            this.comboxFieldValues = new System.Windows.Forms.ComboBox();
            this.addNodeTextBox = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.cmboxFields = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.cmboxways = new System.Windows.Forms.ComboBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.getFieldValueCheckBox = new System.Windows.Forms.CheckBox();
            this.button1 = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(15, 27);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(0, 14);
            this.label1.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(25, 121);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(77, 14);
            this.label2.TabIndex = 1;
            this.label2.Text = "节点名字：";
            // 
            // bttnOK
            // 
            this.bttnOK.Location = new System.Drawing.Point(146, 222);
            this.bttnOK.Name = "bttnOK";
            this.bttnOK.Size = new System.Drawing.Size(80, 30);
            this.bttnOK.TabIndex = 4;
            this.bttnOK.Text = "确定";
            this.bttnOK.UseVisualStyleBackColor = true;
            this.bttnOK.Click += new System.EventHandler(this.bttnOK_Click);
            // 
            // comboxFieldValues
            // 
            this.comboxFieldValues.FormattingEnabled = true;
            this.comboxFieldValues.Location = new System.Drawing.Point(152, 77);
            this.comboxFieldValues.Name = "comboxFieldValues";
            this.comboxFieldValues.Size = new System.Drawing.Size(140, 22);
            this.comboxFieldValues.TabIndex = 5;
            this.comboxFieldValues.SelectedIndexChanged += new System.EventHandler(this.comboxFieldValues_SelectedIndexChanged);
            // 
            // addNodeTextBox
            // 
            this.addNodeTextBox.Location = new System.Drawing.Point(152, 121);
            this.addNodeTextBox.Name = "addNodeTextBox";
            this.addNodeTextBox.Size = new System.Drawing.Size(140, 23);
            this.addNodeTextBox.TabIndex = 7;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(25, 39);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(63, 14);
            this.label3.TabIndex = 8;
            this.label3.Text = "字段集：";
            // 
            // cmboxFields
            // 
            this.cmboxFields.FormattingEnabled = true;
            this.cmboxFields.Location = new System.Drawing.Point(152, 36);
            this.cmboxFields.Name = "cmboxFields";
            this.cmboxFields.Size = new System.Drawing.Size(140, 22);
            this.cmboxFields.TabIndex = 9;
            this.cmboxFields.SelectedIndexChanged += new System.EventHandler(this.cmboxFields_SelectedIndexChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(21, 27);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(161, 14);
            this.label5.TabIndex = 11;
            this.label5.Text = "选择获得节点值的方式：";
            // 
            // cmboxways
            // 
            this.cmboxways.FormattingEnabled = true;
            this.cmboxways.Location = new System.Drawing.Point(183, 24);
            this.cmboxways.Name = "cmboxways";
            this.cmboxways.Size = new System.Drawing.Size(153, 22);
            this.cmboxways.TabIndex = 12;
            this.cmboxways.SelectedIndexChanged += new System.EventHandler(this.cmboxways_SelectedIndexChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.getFieldValueCheckBox);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.cmboxFields);
            this.groupBox1.Controls.Add(this.comboxFieldValues);
            this.groupBox1.Controls.Add(this.addNodeTextBox);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Location = new System.Drawing.Point(24, 52);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(312, 164);
            this.groupBox1.TabIndex = 13;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "字段和字段值";
            // 
            // getFieldValueCheckBox
            // 
            this.getFieldValueCheckBox.AutoSize = true;
            this.getFieldValueCheckBox.Location = new System.Drawing.Point(20, 79);
            this.getFieldValueCheckBox.Name = "getFieldValueCheckBox";
            this.getFieldValueCheckBox.Size = new System.Drawing.Size(108, 16);
            this.getFieldValueCheckBox.TabIndex = 11;
            this.getFieldValueCheckBox.Text = "是否获取字段值";
            this.getFieldValueCheckBox.UseVisualStyleBackColor = true;
            this.getFieldValueCheckBox.CheckedChanged += new System.EventHandler(this.getFieldValueCheckBox_CheckedChanged);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(256, 222);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(80, 30);
            this.button1.TabIndex = 14;
            this.button1.Text = "取消";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // AddNodeForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(357, 261);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.cmboxways);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.bttnOK);
            this.Controls.Add(this.label1);
            this.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "AddNodeForm";
            this.Text = "添加节点窗体";
            this.Load += new System.EventHandler(this.AddNodeForm_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button bttnOK;
        private System.Windows.Forms.ComboBox comboxFieldValues;
        private System.Windows.Forms.TextBox addNodeTextBox;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox cmboxFields;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox cmboxways;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.CheckBox getFieldValueCheckBox;
    }
}
