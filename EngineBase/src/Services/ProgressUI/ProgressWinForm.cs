/*
 * Holds a simple WinForms progress dialog: the name is the form caption, the description sits in a
 * label, and Progress writes one value to both a percentage label and a progress bar.
 */
using System;
using System.Windows.Forms;

namespace EngineBase.Services.ProgressUI
{
    public partial class ProgressWinForm : Form
    {
        public ProgressWinForm()
        {
            InitializeComponent();
        }

        public ProgressWinForm(string progressName, string progressDescription)
            : this()
        {
            this.ProgressName = progressName;
            this.ProgressDescription = progressDescription;
        }

        /// <summary>
        /// 获取或设置进度条步进值。
        /// </summary>
        public int Progress
        {
            // value must lie within the bar's Minimum..Maximum, 0 to 100 unless changed, or
            // ProgressBar.Value throws. Update repaints at once, so the change shows even while
            // the UI thread stays busy.
            set
            {
                lblProgress.Text = value.ToString() + "%";
                progressBar.Value = value;
                this.Update();
            }
            // Parsed back from the label text, so it yields a number only after the setter has
            // run; '40%' trims to '40'.
            get
            {
                return Convert.ToInt32(lblProgress.Text.TrimEnd('%'));
            }
        }

        /// <summary>
        /// 获取或设置进度名称。
        /// </summary>
        public string ProgressName
        {
            get
            {
                return this.Text;
            }
            set
            {
                this.Text = value;
            }
        }

        /// <summary>
        /// 获取或设置进度描述。
        /// </summary>
        public string ProgressDescription
        {
            get
            {
                return this.lblProgressDexcription.Text;
            }
            set
            {
                this.lblProgressDexcription.Text = value;
            }

        }



    }
}
