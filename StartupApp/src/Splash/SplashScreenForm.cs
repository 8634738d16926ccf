/*
 * A borderless splash window that changes only through WM_COPYDATA messages: the message's dwData
 * picks the action and lpData carries the text to show. ShowSplashScreen creates the form, keeps
 * it in the static SplashScreen and shows it; a later call replaces that reference without closing
 * the earlier form. Command-line handling goes straight to SplashScreenWpf.
 */
using System.Drawing;
using System.Windows.Forms;
using EngineBase.GUI;
using EngineBase.Services;

namespace StartupApp.Splash
{
    /// <summary>
    ///     启动界面（WinForms），窗口标题为 "SplashScreen"：
    ///     Start 通过 WM_COPYDATA 发送消息，代码 6 显示文字，代码 3 关闭界面
    /// </summary>
    public class SplashScreenForm : Form
    {
        private const int ShowTextTaskType = 6;

        private const int CloseTaskType = 3;

        private readonly Label _infoLabel = new Label();

        public SplashScreenForm()
        {
            Text = "SplashScreen";
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            Size = new Size(480, 270);
            _infoLabel.Dock = DockStyle.Bottom;
            Controls.Add(_infoLabel);
        }

        /// <summary>
        ///     当前显示的启动界面
        /// </summary>
        public static SplashScreenForm SplashScreen { get; set; }

        public static void ShowSplashScreen()
        {
            SplashScreen = new SplashScreenForm();
            SplashScreen.Show();
        }

        /// <summary>
        ///     命令行参数的解析与 WPF 启动界面相同："-x"、"--x"、"/x" 为选项，其余为文件
        /// </summary>
        public static void SetCommandLineArgs(string[] args)
        {
            SplashScreenWpf.SetCommandLineArgs(args);
        }

        public static string[] GetParameterList()
        {
            return SplashScreenWpf.GetParameterList();
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == (int)Win32API.WM.WM_COPYDATA)
            {
                COPYDATASTRUCT cds = (COPYDATASTRUCT)m.GetLParam(typeof(COPYDATASTRUCT));
                // Any other dwData value is ignored, so the message changes nothing on the form.
                if ((int)cds.dwData == ShowTextTaskType)
                    _infoLabel.Text = cds.lpData;
                else if ((int)cds.dwData == CloseTaskType)
                    Close();
            }
            // Every message, handled or not, still reaches the base handler, so default processing
            // is kept after a text update or Close.
            base.WndProc(ref m);
        }
    }
}
