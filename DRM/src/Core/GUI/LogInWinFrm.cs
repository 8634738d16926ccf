/*
 * Hosts the WPF login view LogInWpf inside a fixed-size WinForms tool window by docking an
 * ElementHost over the whole client area, and hands out one shared window through Instance.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Integration;



namespace DRM.Core.GUI
{
    public sealed class LogInWinFrm : Form
    {
        #region 属性

        private System.Windows.Forms.Integration.ElementHost elementHost1;
        public DRM.Core.View.LogInWpf logInWpf1;

        private static LogInWinFrm _instance;

        /// <summary>
        /// 获取该界面及控件的当前实例
        /// </summary>
        public static LogInWinFrm Instance
        {
            get
            {
                // A disposed form cannot be shown again, so after the window is closed the next
                // access creates a fresh one.
                if (_instance == null || _instance.IsDisposed)
                    _instance = new LogInWinFrm();
                return _instance;
            }
        }
        #endregion

        /// <summary>
        /// 构造函数
        /// </summary>
        public LogInWinFrm()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.elementHost1 = new System.Windows.Forms.Integration.ElementHost();
            this.logInWpf1 = new DRM.Core.View.LogInWpf();

            this.SuspendLayout();
            // 
            // elementHost1
            // 
            this.elementHost1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.elementHost1.Location = new System.Drawing.Point(0, 0);
            this.elementHost1.Name = "elementHost1";
            this.elementHost1.Size = new System.Drawing.Size(394, 276);
            this.elementHost1.TabIndex = 0;
            this.elementHost1.Text = "elementHost1";
            this.elementHost1.Child = this.logInWpf1;
            // 
            // LogInWinFrm
            // 
            this.ClientSize = new System.Drawing.Size(394, 276);
            this.Controls.Add(this.elementHost1);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Name = "LogInWinFrm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
        }
    }
}
