/*
 * A WinForms user control that puts a check box, docked left, beside a multiline text box that
 * fills the rest of the width. The text box is enabled only while the box is checked. The three
 * properties pass straight through to the child controls, and both the IsChecked setter and the
 * CheckedChanged handler keep the enabled state in step.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace EngineBase.Controls
{
    public class CheckTextBox : UserControl
    {
        #region Component

        private Panel panel1;

        private TextBox txbTxt;

        private CheckBox chbEabled;

        public CheckTextBox()
        {
            InitializeComponent();
        }

        #endregion

        #region Public Methods

        [Category("CheckText")]
        public string ContentText
        {
            get {
                return this.txbTxt.Text;
            }
            set {

                this.txbTxt.Text = value;
            }
        }

        [Category("CheckText")]
        public string CheckLabel
        {
            get
            {
                return this.chbEabled.Text;
            }
            set
            {
                this.chbEabled.Text = value;
            }
        }

        [Category("CheckText")]
        public bool IsChecked
        {
            get
            {
                return this.chbEabled.Checked;
            }
            set
            {
                this.chbEabled.Checked = value;
                // Set here as well because CheckedChanged does not fire when Checked is given its
                // current value: assigning false at startup, while the box is already unchecked,
                // disables the text box only through this line.
                txbTxt.Enabled = value;
            }
        }
        
        #endregion

        private void InitializeComponent()
        {
        this.panel1 = new System.Windows.Forms.Panel();
        this.txbTxt = new System.Windows.Forms.TextBox();
        this.chbEabled = new System.Windows.Forms.CheckBox();
        this.panel1.SuspendLayout();
        this.SuspendLayout();
        // 
        // panel1
        // 
        this.panel1.Controls.Add(this.txbTxt);
        this.panel1.Controls.Add(this.chbEabled);
        this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
        this.panel1.Location = new System.Drawing.Point(0, 0);
        this.panel1.Name = "panel1";
        this.panel1.Size = new System.Drawing.Size(230, 28);
        this.panel1.TabIndex = 0;
        // 
        // txbTxt
        // 
        this.txbTxt.Dock = System.Windows.Forms.DockStyle.Fill;
        this.txbTxt.Location = new System.Drawing.Point(89, 0);
        this.txbTxt.Multiline = true;
        this.txbTxt.Name = "txbTxt";
        this.txbTxt.Size = new System.Drawing.Size(141, 28);
        this.txbTxt.TabIndex = 1;
        // 
        // chbEabled
        // 
        this.chbEabled.AutoSize = true;
        this.chbEabled.Dock = System.Windows.Forms.DockStyle.Left;
        this.chbEabled.Location = new System.Drawing.Point(0, 0);
        this.chbEabled.Name = "chbEabled";
        this.chbEabled.Size = new System.Drawing.Size(89, 28);
        this.chbEabled.TabIndex = 0;
        this.chbEabled.Text = "checkBox1";
        this.chbEabled.UseVisualStyleBackColor = true;
        this.chbEabled.CheckedChanged += new System.EventHandler(this.chbEabled_CheckedChanged);
        // 
        // CheckTextBox
        // 
        this.Controls.Add(this.panel1);
        this.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
        this.Name = "CheckTextBox";
        this.Size = new System.Drawing.Size(230, 28);
        this.panel1.ResumeLayout(false);
        this.panel1.PerformLayout();
        this.ResumeLayout(false);

        }

        private void chbEabled_CheckedChanged(object sender, EventArgs e)
        {
            // Runs on every change of the check state, including user clicks, so the text box
            // follows the check box without going through IsChecked.
            txbTxt.Enabled = chbEabled.Checked;
        }
    }
}
