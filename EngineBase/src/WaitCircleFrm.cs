/*
 * Shows a modal wait spinner: a half-transparent borderless form that hosts a WPF
 * CircularProgressBar through an ElementHost and is kept as one static instance. ShowWaitCircle
 * creates the form on first use and blocks in ShowDialog. CloseAndDispose ends that modal loop by
 * setting DialogResult.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using EngineBase.Services.ProgressUI;
using System.Windows.Controls;

namespace EngineBase
{
    /// <summary>
    /// 等待转圈窗体
    /// </summary>
    public class WaitCircleFrm : Form
    {
        private static WaitCircleFrm m_waitCirFrm = null;

        public static WaitCircleFrm InstanceWaitCircleFrm
        {
            get { return m_waitCirFrm; }
            set { m_waitCirFrm = value; }
        }

        /// <summary>
        /// 默认构造函数
        /// </summary>
        public WaitCircleFrm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 以指定窗体为父窗体打开，否则自动调整窗体位置
        /// </summary>
        /// <param name="ownerFrm"></param>
        public static void ShowWaitCircle(IWin32Window ownerFrm)
        {
            // The instance is created once and reused: closing a modally shown form hides it
            // without disposing it, so the next call shows the same form.
            if (m_waitCirFrm == null)
                m_waitCirFrm = new WaitCircleFrm();
            // ShowDialog blocks the calling thread until DialogResult is set, so CloseAndDispose
            // has to run from code dispatched while the dialog is open.
            m_waitCirFrm.ShowDialog(ownerFrm);
            System.Windows.Forms.Application.DoEvents();
        }

        /// <summary>
        /// 关闭释放资源
        /// </summary>
        public static void CloseAndDispose()
        {
            System.Windows.Forms.Application.DoEvents();
            // Setting DialogResult on a modally shown form closes it; ShowWaitCircle must have run
            // first, otherwise m_waitCirFrm is null.
            m_waitCirFrm.DialogResult = DialogResult.OK;
        }



        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.m_elementHost = new System.Windows.Forms.Integration.ElementHost();
            this.realCircularProgress1 = new CircularProgressBar();
            this.SuspendLayout();
            // 
            // m_elementHost
            // 
            this.m_elementHost.BackColor = System.Drawing.Color.Transparent;
            this.m_elementHost.BackColorTransparent = true;
            this.m_elementHost.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_elementHost.Location = new System.Drawing.Point(0, 0);
            this.m_elementHost.Name = "m_elementHost";
            this.m_elementHost.Size = new System.Drawing.Size(120, 120);
            this.m_elementHost.TabIndex = 0;
            this.m_elementHost.Text = "elementHost";
            this.m_elementHost.Child = this.realCircularProgress1;
            // 
            // WaitCircleFrm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(120, 120);
            this.Controls.Add(this.m_elementHost);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "WaitCircleFrm";
            this.Opacity = 0.5;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "WaitCircleFrm";
            this.TopMost = true;
            this.TransparencyKey = System.Drawing.SystemColors.Control;
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Integration.ElementHost m_elementHost;
        /// <summary>
        /// WPF control shown inside the ElementHost; the form's BackColor equals its
        /// TransparencyKey, so only the spinner is drawn.
        /// </summary>
        private CircularProgressBar realCircularProgress1;
    }
}
