/*
 * Offers a two-entry language picker, with Chinese at index 0 and English at index 1, and applies
 * the choice at once. The constructor builds both entries with LoadLanguageList, binds them and
 * then selects the entry that matches ConfigService.DisplayLanguage. The selection handler writes
 * the chosen language back to ConfigService and to ResourceService.CurrentLanguage.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using EngineBase;
using EngineBase.Controls;
using EngineBase.GUI;
using ICSharpCode.Core;
using ICSharpCode.Core.Fluent;

namespace FileMenuAddin.View
{
    /// <summary>
    /// 语言配置UI
    /// </summary>
    public partial class LanguageConfigControl : UserControlEx
    {
        /// <summary>
        /// Order matters: both the constructor and the selection handler map index 0 to Chinese and
        /// any other index to English.
        /// </summary>
        private List<StackPanel> itemsList = new List<StackPanel>();
        public LanguageConfigControl()
        {
            InitializeComponent();
            LoadLanguageList();
            cmbSelectLanguage.ItemsSource = itemsList;

            // Any DisplayLanguage other than Chinese selects the English entry.
            if (ConfigService.DisplayLanguage == LanguageType.Chinese)
                cmbSelectLanguage.SelectedIndex = 0;
            else
                cmbSelectLanguage.SelectedIndex = 1;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            ((IMainWindow)WorkbenchSingleton.Workbench).IsRibbonMenuOpen = false;
        }

        private void chbSelectLanguage_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // An index of -1, meaning no selection, also falls through to English.
            if (cmbSelectLanguage.SelectedIndex == 0)
                ConfigService.DisplayLanguage = LanguageType.Chinese;
            else
                ConfigService.DisplayLanguage = LanguageType.English;
            // Copies the stored setting so that the resource service switches to the same
            // language.
            ResourceService.CurrentLanguage = ConfigService.DisplayLanguage;
        }

        private void LoadLanguageList()
        {
            StackPanel st = new StackPanel();
            st.Orientation = Orientation.Horizontal;

            System.Windows.Controls.Image imgE = FluentResourceService.GetImage("chinalg");
            imgE.Margin = new Thickness(5, 0, 0, 0);
            imgE.MaxHeight = 16;
            imgE.MinWidth = 50;
            Label lblE = new Label { Content = "中文" };
            lblE.Margin = new Thickness(5, 0, 0, 0);
            st.Children.Add(imgE);
            st.Children.Add(lblE);

            StackPanel st2 = new StackPanel();
            st2.Orientation = Orientation.Horizontal;
            System.Windows.Controls.Image imgE2 = FluentResourceService.GetImage("usa");
            imgE2.Margin = new Thickness(5, 0, 0, 0);
            imgE2.MaxHeight = 16;
            imgE2.MinWidth = 50;
            Label lblE2 = new Label { Content = "English" };
            lblE2.Margin = new Thickness(5, 0, 0, 0);
            st2.Children.Add(imgE2);
            st2.Children.Add(lblE2);

            itemsList.Add(st);
            itemsList.Add(st2);
        }
    }
}
