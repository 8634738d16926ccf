/*
 * Shows four theme tiles and applies one to ConfigService.SystemTheme when the user double-clicks
 * it. The constructor fills themeList through loadThemeList and then binds it to themeListView.
 * Each tile comes from createNewThemeItem, which marks as selected the tile whose theme equals the
 * current SystemTheme. Applying a theme also closes the ribbon menu.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using EngineBase;
using EngineBase.Controls;
using EngineBase.GUI;
using FileMenuAddin.ViewModel;
using ICSharpCode.Core;
using ICSharpCode.Core.Fluent;

namespace FileMenuAddin.View
{
    /// <summary>
    /// 主题设置控件
    /// </summary>
    public partial class ThemeConfigControl : UserControlEx
    {
        private ThemeItemModelCollection themeList = new ThemeItemModelCollection();

        public ThemeConfigControl()
        {
            InitializeComponent();
            loadThemeList();
            themeListView.ItemsSource = themeList;
        }

        #region Private Method
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            ((IMainWindow)WorkbenchSingleton.Workbench).IsRibbonMenuOpen = false;
        }

        private void loadThemeList()
        {
            // Clearing first means a repeated call leaves exactly four tiles rather than
            // duplicates.
            themeList.Clear();
            themeList.Add(createNewThemeItem("黑色", "Black", "黑色", ThemeType.Black));
            themeList.Add(createNewThemeItem("银灰色", "Silver", "银灰色", ThemeType.Silver));
            themeList.Add(createNewThemeItem("蓝色", "Blue", "蓝色", ThemeType.Blue));
            themeList.Add(createNewThemeItem("默认", "Generic", "默认", ThemeType.Generic));
        }

        /// <summary>
        /// iconname is the key for the tile image; any exception while building the item, such as a
        /// failed image lookup, makes this return null, and loadThemeList adds that null to the
        /// list as it is.
        /// </summary>
        private ThemeItemModel createNewThemeItem(string displayname, string iconname, string tooltip, ThemeType type)
        {
            try
            {
                ThemeItemModel item = new ThemeItemModel() 
                { 
                    DisplayName = displayname,
                    ItemIcon = FluentResourceService.GetBitmapSource(iconname),
                    ItemIconHeight = "114",
                    ItemIconWidth = "182",
                    ItemWidth = "182",
                    ItemToolTip = tooltip,
                    ReferTheme = type,
                    IsSelected = type == ConfigService.SystemTheme
                };
                return item;
            }
            catch { return null; }
        }

        #endregion Private Method
        private void themeListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count>0)
            {
                
            }
        }

        private void themeListView_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Uses the list's current selection rather than the clicked element; if nothing is
            // selected, or the selection is not a ThemeItemModel, the double-click does nothing.
            ThemeItemModel existItem = themeListView.SelectedItem as ThemeItemModel;
            if (existItem != null)
            {
                ConfigService.SystemTheme = existItem.ReferTheme;
                ((IMainWindow)WorkbenchSingleton.Workbench).IsRibbonMenuOpen = false;
            }
        }
    }
}
