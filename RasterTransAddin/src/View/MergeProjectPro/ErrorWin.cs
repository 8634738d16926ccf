/*
 * Builds, in code, a centered 560 by 400 window holding one read-only rich text box that fills it;
 * callers write the report into the public richTextBox1.
 */
using System.Drawing;
using System.Windows.Forms;

namespace RasterTransAddin.View.MergeProjectPro
{
    /// <summary>
    /// Shows the merge's duplicate-record report as read-only text.
    /// </summary>
    public class ErrorWin : Form
    {
        public RichTextBox richTextBox1;

        public ErrorWin()
        {
            this.richTextBox1 = new RichTextBox();
            this.richTextBox1.Dock = DockStyle.Fill;
            this.richTextBox1.ReadOnly = true;
            this.Controls.Add(this.richTextBox1);
            this.Text = "重复记录";
            this.ClientSize = new Size(560, 400);
            this.StartPosition = FormStartPosition.CenterScreen;
        }
    }
}
