/*
 * Checks a device folder path typed as a root token followed by folders. The token is replaced
 * with a drive prefix before a regex test, and an invalid entry is reported and cleared.
 */
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;

namespace RasterTransAddin.View.ExistingProjManage
{
    /// <summary>
    /// SetAndroidRoot.xaml 的交互逻辑
    /// </summary>
    public partial class SetAndroidRoot : UserControl
    {
        public SetAndroidRoot()
        {
            InitializeComponent(); 
        }

        private void btnBrowserSelfDefinition_Click(object sender, RoutedEventArgs e)
        {
            if (txbSetWorkFolder3.Text.Trim() == "")
            {
                MessageBox.Show("请输入路径，其格式为【@根目录\\目录1\\目录2……】", "提示");
                return;
            }
            else
            {
                // Swapping the token for "C:" lets the drive-letter pattern test the rest; for
                // example, @根目录\a\b becomes C:\a\b and passes.
                var s_MobileDirPath = txbSetWorkFolder3.Text.Replace("@根目录","C:");
                if (!IsCorrectPath(s_MobileDirPath))
                {
                    MessageBox.Show("输入路径不正确，请重新输入输入路径，其格式为【@根目录\\目录1\\目录2……】", "提示");
                    txbSetWorkFolder3.Text = "";
                    return;
                }
            }
        }

        public bool IsCorrectPath(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return false;
            }
            else
            {
                // Accepts a drive letter and colon, then backslash-separated names that don't
                // start with a space and exclude / : * ? < > " | \, with an optional trailing
                // backslash; C:\ a fails.
                string normalPath1 = @"^[a-zA-Z]:(((\\(?! )[^/:*?<>\""|\\]+)+\\?)|(\\)?)\s*$";
                Regex r1 = new Regex(normalPath1);
                return r1.IsMatch(path);
            }
        }

    }
}
