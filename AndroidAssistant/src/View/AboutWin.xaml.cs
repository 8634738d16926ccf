/*
 * A small about window that shows the version of its own assembly, prefixed with the Chinese word
 * for version, and closes on its OK button.
 */
using System.Windows;

namespace AndroidAssistant.View
{
    /// <summary>
    /// 关于
    /// </summary>
    public partial class AboutWin : Window
    {
        public AboutWin()
        {
            InitializeComponent();
            txbVersion.Text = "版本 " + typeof(AboutWin).Assembly.GetName().Version;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
