/*
 * Shows the login configuration screen, a WPF view hosted in a fixed-size tool window that opens
 * centred on screen. The view sits inside an ElementHost that fills the client area. The static
 * Instance property shares one window and builds a new one whenever the last has been disposed.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Resources;
using System.Windows;
using System.Windows.Media;
using EngineBase;
using System.Windows.Forms.Integration;
using DRM.View;

namespace DRM.GUI
{
    /// <summary>
    /// 登录配置界面
    /// </summary>
    public class LoginConfigureWinFrm : Form
    {
        #region 成员变量
        private System.Windows.Forms.Integration.ElementHost elementHost1;
        private DRM.View.LoginConfigureWpf loginConfigureWpf1;
        #endregion
        #region 自定义属性
    
        /// <summary>
        /// 单实例登录配置界面
        /// </summary>
        private static LoginConfigureWinFrm _instance;

        /// <summary>
        /// Returns the live window if there is one. A closed form is disposed, so the next access
        /// builds a fresh window rather than returning the dead one.
        /// </summary>
        public static LoginConfigureWinFrm Instance
        {
            get
            {
                if (_instance == null || _instance.IsDisposed)
                    _instance= new LoginConfigureWinFrm();
                return _instance;
            }
        }
        #endregion
        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public LoginConfigureWinFrm()
        {
            InitializeComponent();
          
        }
        #endregion

        /// <summary>
        /// Dock Fill keeps the host matching the client area, so the WPF view always fills the
        /// window.
        /// </summary>
        private void InitializeComponent()
        {
            this.elementHost1 = new System.Windows.Forms.Integration.ElementHost();
            this.loginConfigureWpf1 = new DRM.View.LoginConfigureWpf();
            this.SuspendLayout();
            // 
            // elementHost1
            // 
            this.elementHost1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.elementHost1.Location = new System.Drawing.Point(0, 0);
            this.elementHost1.Name = "elementHost1";
            this.elementHost1.Size = new System.Drawing.Size(367, 419);
            this.elementHost1.TabIndex = 0;
            this.elementHost1.Text = "elementHost1";
            this.elementHost1.Child = this.loginConfigureWpf1;
            // 
            // LoginConfigureWinFrm
            // 
            this.ClientSize = new System.Drawing.Size(367, 419);
            this.Controls.Add(this.elementHost1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "LoginConfigureWinFrm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
        }
    }
}
