using System.Windows.Controls;

namespace RasterTransAddin.MobileTerminal
{
    /// <summary>
    /// ExportToMobileTerminalCtrl.xaml 的交互逻辑
    /// </summary>
    public partial class ExportToMobileTerminalCtrl : UserControl
    {
        public ExportToMobileTerminalCtrl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// ExportDirectoryList is a plain list, so the combo box re-reads it here after the view
        /// model changed it, and takes the model's selection again.
        /// </summary>
        public void UpdateExportDirecs()
        {
            m_exportDirCombo.Items.Refresh();
            MobileTermDataViewModel viewModel = this.DataContext as MobileTermDataViewModel;
            if (viewModel != null)
                m_exportDirCombo.SelectedIndex = viewModel.ExportDirectorySelectedIndex;
        }
    }
}
