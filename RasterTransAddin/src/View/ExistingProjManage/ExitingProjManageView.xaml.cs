/*
 * Code-behind for the existing-project list. Selecting rows marks the matching projects as
 * checked, and deselecting unmarks them. The view model's select-all box is then set to mixed. A
 * double click opens the folder holding the selected project in Explorer.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace RasterTransAddin.View.ExistingProjManage
{
    /// <summary>
    /// ExitingZYDataView.xaml 的交互逻辑
    /// </summary>
    public partial class ExitingProjManageView : UserControl
    {
        #region 字段
        private ExistingFrojManageViewModel viewmodel;
        #endregion

        public ExitingProjManageView()
        {
            InitializeComponent();

        }
        private void centerListview_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // OfType drops items that are not project models, so only project entries change their
            // check mark.
            IEnumerable<RasterTransAddin.Model.ProjectInformationModel> cls = e.AddedItems.OfType<Model.ProjectInformationModel>();
            cls.ToList().ForEach(Select_plot =>
            {
                Select_plot.IsChecked = true;
            });
            cls = e.RemovedItems.OfType<Model.ProjectInformationModel>();
            cls.ToList().ForEach(unSelect_plot =>
            {
                unSelect_plot.IsChecked = false;
            });
            viewmodel = this.DataContext as ExistingFrojManageViewModel;
            if (viewmodel != null)
                viewmodel.SelectedAllRecord = null;
        }
        private void centerListview_MouseDoubleClick_1(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Model.ProjectInformationModel model = centerListview.SelectedItem as Model.ProjectInformationModel;
            if (model == null)
                return;
            // The quotes keep a path with spaces as one Explorer argument. GetDirectoryName yields
            // the parent, so Explorer shows the project folder among its siblings.
            System.Diagnostics.Process.Start("Explorer.exe", "\"" + System.IO.Path.GetDirectoryName(model.ProjectPath) + "\"");
        }
    }
}
