/*
 * Mirrors list selection into the IsChecked flag of ProjectInformationModel items for two list
 * boxes, setting the flag on items that become selected and clearing it on items that leave the
 * selection.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using System.Windows;
using System.Windows.Controls;

using RasterTransAddin.Model;

namespace RasterTransAddin.MobileTerminal
{
    /// <summary>
    /// MobileTerminalDataCtrl.xaml 的交互逻辑
    /// </summary>
    public partial class MobileTerminalDataCtrl : UserControl
    {
        public MobileTerminalDataCtrl()
        {
            // Loads the control's XAML markup; it must run before any element declared there is
            // used.
            InitializeComponent();
        }

        /// <summary>
        /// The event args carry only the changed items, so plots that stay selected keep their
        /// mark. Items that aren't ProjectInformationModel are skipped.
        /// </summary>
        private void m_listMobileDataPlot_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            //将选中的实体打钩,未选中的不打钩
            IEnumerable<ProjectInformationModel> addNewItems = e.AddedItems.OfType<ProjectInformationModel>();
            // ToList is needed because ForEach is defined on List, not on IEnumerable.
            addNewItems.ToList().ForEach(Select_plot =>
            {
                Select_plot.IsChecked = true;
            });

            IEnumerable<ProjectInformationModel> removeItems = e.RemovedItems.OfType<ProjectInformationModel>();
            removeItems.ToList().ForEach(unSelect_plot =>
            {
                unSelect_plot.IsChecked = false;
            });
        }

        #region 两个列表框联合选择

        private void m_listImportDataPlot_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            //当审核人图斑和落界表已经被选中时;将选中的实体打钩,未选中的不打钩
            IEnumerable<ProjectInformationModel> addNewItems = e.AddedItems.OfType<ProjectInformationModel>();
            // Added items are checked only when exactly two arrive in one event: selecting a
            // single item adds one, so Count() is 1 and nothing is checked.
            if (addNewItems.Count() == 2)
            {
                addNewItems.ToList().ForEach(Select_plot =>
                {
                    Select_plot.IsChecked = true;
                });
            }

            IEnumerable<ProjectInformationModel> removeItems = e.RemovedItems.OfType<ProjectInformationModel>();
            // Removals clear the flag however many items leave, unlike the added branch above.
            removeItems.ToList().ForEach(unSelect_plot =>
            {
                unSelect_plot.IsChecked = false;
            });
        }

        #endregion
    }
}
