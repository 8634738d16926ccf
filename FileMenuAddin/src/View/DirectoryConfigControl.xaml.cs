/*
 * Lets the user choose, separately for the temp, log and work directories, between the default
 * location and a folder of their own. Every choice is written straight into ConfigService as it is
 * made. The constructor copies the saved settings into the controls through loadLastSaveInfo. The
 * radio handlers then switch the configuration type and enable the path box and browse button only
 * for the user-folder option, while the browse handlers store the folder returned by
 * GetBrowserPath.
 */
using System.Windows;
using System.Windows.Controls;
using EngineBase;
using EngineBase.Controls;
using EngineBase.GUI;

using System.Windows.Forms;
using MessageBox = System.Windows.MessageBox;
using Button = System.Windows.Controls.Button;

namespace FileMenuAddin.View
{
    /// <summary>
    /// 目录配置UI
    /// </summary>
    public partial class DirectoryConfigControl : UserControlEx
    {
        public DirectoryConfigControl()
        {
            // Must run before loadLastSaveInfo, which reads and sets the named controls that
            // InitializeComponent creates.
            InitializeComponent();
            loadLastSaveInfo();
        }

        private void btnBrowserTemp_Click(object sender, RoutedEventArgs e)
        {
            // If the dialog is not confirmed, GetBrowserPath hands back the current TempDirectory,
            // so the next line rewrites the unchanged value.
            txbSetTempFolder.Text = GetBrowserPath(ConfigService.TempDirectory);
            ConfigService.TempDirectory = txbSetTempFolder.Text;
        }

        private void btnBrowserLog_Click(object sender, RoutedEventArgs e)
        {
            txbSetLogFolder.Text = GetBrowserPath(ConfigService.LogDirectory);
            ConfigService.LogDirectory = txbSetLogFolder.Text;
        }

        private void btnBrowserWork_Click(object sender, RoutedEventArgs e) 
        {
            txbSetWorkFolder.Text = GetBrowserPath(ConfigService.WorkDirectory);
            ConfigService.WorkDirectory = txbSetWorkFolder.Text;
        }

        /// <summary>
        /// Only closes the ribbon menu; the other handlers have already written their changes to
        /// ConfigService, so nothing is rolled back here.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            ((IMainWindow)WorkbenchSingleton.Workbench).IsRibbonMenuOpen = false;
        }

        private void rabDefaultTempFolder_Click(object sender, RoutedEventArgs e)
        {
            // Acts only when this option is checked; enablement follows the user-folder option's
            // IsChecked, so the path box and browse button stay enabled only while that option is
            // checked.
            if (rabDefaultTempFolder.IsChecked.Value)
            {
                txbSetTempFolder.IsEnabled = rabSetTempFolder.IsChecked.Value;
                btnBrowserTemp.IsEnabled = rabSetTempFolder.IsChecked.Value;
                ConfigService.TempDirectoryConfigType = SystemConfigDirectoryType.DefaultConfig; 
            }
        }

        private void rabSetTempFolder_Click(object sender, RoutedEventArgs e)
        {
            // Unlike its siblings, this handler sets enablement before testing IsChecked, so the
            // box and button are updated even when the option ends up unchecked; the config type
            // changes only when it is checked.
            txbSetTempFolder.IsEnabled = rabSetTempFolder.IsChecked.Value;
            btnBrowserTemp.IsEnabled = rabSetTempFolder.IsChecked.Value;
            if (rabSetTempFolder.IsChecked.Value)
            {
                ConfigService.TempDirectoryConfigType = SystemConfigDirectoryType.SelfUserConfig;   
            }
        }

        private void rxbDefaultLogFolder_Click(object sender, RoutedEventArgs e)
        {
            if (rxbDefaultLogFolder.IsChecked.Value)
            {
                txbSetLogFolder.IsEnabled = rxbSetLogFolder.IsChecked.Value;
                btnBrowserLog.IsEnabled = rxbSetLogFolder.IsChecked.Value;
                ConfigService.LogDirectoryConfigType = SystemConfigDirectoryType.DefaultConfig;   
            }
        }


        private void rxbSetLogFolder_Click(object sender, RoutedEventArgs e)
        {
            if (rxbSetLogFolder.IsChecked.Value) 
            {
                txbSetLogFolder.IsEnabled = rxbSetLogFolder.IsChecked.Value;
                btnBrowserLog.IsEnabled = rxbSetLogFolder.IsChecked.Value;
                ConfigService.LogDirectoryConfigType = SystemConfigDirectoryType.SelfUserConfig;   
            }
        }

        private void rabDefaultWorkFolder_Click(object sender, RoutedEventArgs e) 
        {
            if (rabDefaultWorkFolder.IsChecked.Value)
            {
                txbSetWorkFolder.IsEnabled = rabSetWorkFolder.IsChecked.Value;
                btnBrowserWork.IsEnabled = rabSetWorkFolder.IsChecked.Value;
                ConfigService.WorkDirectoryConfigType = SystemConfigDirectoryType.DefaultConfig;   
            }
        }

        private void rabSetWorkFolder_Click(object sender, RoutedEventArgs e) 
        {
            if (rabSetWorkFolder.IsChecked.Value)
            {
                txbSetWorkFolder.IsEnabled = rabSetWorkFolder.IsChecked.Value;
                btnBrowserWork.IsEnabled = rabSetWorkFolder.IsChecked.Value;
                ConfigService.WorkDirectoryConfigType = SystemConfigDirectoryType.SelfUserConfig;   
            }   
        }

        /// <summary>
        /// Opens a WinForms folder dialog that offers a New Folder button and returns SelectedPath
        /// only on OK, otherwise the value passed in; for example, passing D:\Temp and cancelling
        /// returns D:\Temp, so a cancel never clears a setting.
        /// </summary>
        private string GetBrowserPath(string defauleValue)
        {
            string path = defauleValue;
            FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
            folderBrowserDialog.ShowNewFolderButton = true;
            if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                path = folderBrowserDialog.SelectedPath;
            }
            return path;
        }

        private void loadLastSaveInfo() 
        {
            // Each option is checked from an equality test on the stored type; a type that matches
            // neither value leaves both options in that row unchecked and, through the lines
            // further down, the box and button disabled.
            rabDefaultTempFolder.IsChecked = ConfigService.TempDirectoryConfigType == SystemConfigDirectoryType.DefaultConfig;
            rabDefaultWorkFolder.IsChecked = ConfigService.WorkDirectoryConfigType == SystemConfigDirectoryType.DefaultConfig;
            rxbDefaultLogFolder.IsChecked = ConfigService.LogDirectoryConfigType == SystemConfigDirectoryType.DefaultConfig;

            rabSetTempFolder.IsChecked = ConfigService.TempDirectoryConfigType == SystemConfigDirectoryType.SelfUserConfig;
            rabSetWorkFolder.IsChecked = ConfigService.WorkDirectoryConfigType == SystemConfigDirectoryType.SelfUserConfig;
            rxbSetLogFolder.IsChecked = ConfigService.LogDirectoryConfigType == SystemConfigDirectoryType.SelfUserConfig;

            // The boxes show the stored paths whatever the type, so switching to the user option
            // later shows the earlier path.
            txbSetTempFolder.Text = ConfigService.TempDirectory;
            txbSetLogFolder.Text = ConfigService.LogDirectory;
            txbSetWorkFolder.Text = ConfigService.WorkDirectory;

            txbSetTempFolder.IsEnabled = rabSetTempFolder.IsChecked.Value;
            txbSetLogFolder.IsEnabled = rxbSetLogFolder.IsChecked.Value;
            txbSetWorkFolder.IsEnabled = rabSetWorkFolder.IsChecked.Value;

            btnBrowserTemp.IsEnabled = rabSetTempFolder.IsChecked.Value;
            btnBrowserLog.IsEnabled = rxbSetLogFolder.IsChecked.Value;
            btnBrowserWork.IsEnabled = rabSetWorkFolder.IsChecked.Value;
        }
    }
}
