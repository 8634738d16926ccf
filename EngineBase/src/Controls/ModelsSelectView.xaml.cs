/*
 * Shows the tiles registered under the "/Workbench/TileModels" menu path in a four-column grid and
 * keeps their text, status and theme style current. On load, InitializeControl builds the tiles
 * through MenuService, sizes the host grid from their weighted sizes and places them in two-row
 * bands. It then refreshes each element that implements IStatusUpdate. A language change switches
 * the AvalonDock resource culture and refreshes tile text, and the requery handler repeats the
 * full refresh.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using ICSharpCode.Core;
using ICSharpCode.Core.Fluent;
using Fluent;
using System.Globalization;

namespace EngineBase.Controls
{
    /// <summary>
    /// Interaction logic for ModelsSelectView.xaml
    /// </summary>
    public partial class ModelsSelectView : UserControlEx
    {
        /// <summary>
        /// Created on the first read of Instance and returned on every later read; views made
        /// directly with the public constructor are not stored here.
        /// </summary>
        private static ModelsSelectView _instance;
        public static ModelsSelectView Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new ModelsSelectView();
                return _instance;
            }
        }
        public ModelsSelectView()
        {
            InitializeComponent();

            // If the property service cannot be obtained, the exception is swallowed and this view
            // never receives language changes.
            try
            {
                IPropertyService propertyService = ICSharpCode.Core.ServiceSingleton.GetRequiredService<IPropertyService>();
                if (propertyService != null)
                    propertyService.LanguageTypeChanged += OnLanguageTypeChanged;
            }
            catch
            { }
        }

        private void OnLanguageTypeChanged(object sender, LanguageTypeChangedEnentArgs e)
        {
            // Only Chinese and English set a culture; any other language leaves the AvalonDock
            // resource culture as it was, though tile text is still refreshed.
            switch (e.NewLanguage)
            {
                case LanguageType.Chinese:
                    Xceed.Wpf.AvalonDock.Properties.Resources.Culture = System.Globalization.CultureInfo.GetCultureInfo("zh-Hans");
                    break;
                case LanguageType.English:
                    Xceed.Wpf.AvalonDock.Properties.Resources.Culture = System.Globalization.CultureInfo.GetCultureInfo("en");
                    break;
            }
            foreach (object item in this.splitModels.ElementCollection)
            {
                if (item is IStatusUpdate)
                {
                    (item as IStatusUpdate).UpdateText();
                }
                // UpdateLayout runs once per element inside the loop, not once after it.
                this.splitModels.UpdateLayout();
            }
        }

        private void CommandManager_RequerySuggested(object sender, EventArgs e)
        {
            foreach (object item in this.splitModels.ElementCollection)
            {
                if (item is IStatusUpdate)
                {
                    (item as IStatusUpdate).UpdateText();
                    (item as IStatusUpdate).UpdateStatus();

                    // Black, Sliver and Blue share the default Fluent theme dictionary, Generic
                    // uses the Office2013 one, and any other theme leaves the tile style
                    // unchanged.
                    switch (ConfigService.SystemTheme)
                    {
                        case ThemeType.Black: case ThemeType.Sliver: case ThemeType.Blue:
                            (item as IStatusUpdate).UpdateSyle("./Fluent;component/Themes/Generic.xaml");
                            break;
                        case ThemeType.Generic:
                            (item as IStatusUpdate).UpdateSyle("./Fluent;component/Themes/Office2013/Generic.xaml");
                            break;
                    }
                }
            }
        }

        private void InitializeControl()
        {
            IList buttonList = MenuService.CreateMenuItems(this, this, "/Workbench/TileModels", null, false);
            if (buttonList != null && buttonList.Count > 0)
            {
                int sum =0;
                // Each tile's weight is the number of grid cells it takes in the four-column
                // layout: Large 4, Middle 2, Small 1.
                foreach (Tile iTile in buttonList)
                {
                    switch (iTile.Size)
                    {
                        case RibbonControlSize.Large:
                            sum += 4;
                            break;
                        case RibbonControlSize.Middle:
                            sum += 2;
                            break;
                        case RibbonControlSize.Small:
                            sum += 1;
                            break;
                    }
                }
                // Example: tiles Large, Middle, Middle, Large weigh 4+2+2+4 = 12, so getRowCount
                // returns 8 and the grid starts at 8 rows by 4 columns.
                int rowCount = getRowCount(sum);
                splitModels.SplitHostGrid(rowCount, 4);

                // iRow is the top row of the current two-row band and iColumn the next free column
                // in it; iCurRow is reset to iRow for every tile.
                int iRow = 0;
                int iColumn = 0;
                int iCurRow=0;
                foreach (object item in buttonList)
                {
                    if (item is UIElement)
                    {
                        if (item is Tile)
                        {
                            // Once a band is full, or a Large tile does not fit, placement moves
                            // down two rows and back to column 0.
                            if (iColumn >= 4 || (iColumn == 3 && ((Tile)item).Size == RibbonControlSize.Large))
                            {
                                iColumn = 0;
                                iRow += 2;
                            }
                            iCurRow = iRow;
                            // Trace for Large, Middle, Middle, Large: Large goes to (0,0) and
                            // iColumn becomes 2, the Middles go to (0,2) and (0,3), then iColumn
                            // is 4, so the last Large wraps to (2,0).
                            switch (((Tile)item).Size)
                            {
                                case RibbonControlSize.Large:
                                    // A Large tile advances iColumn by 2, while Middle and Small
                                    // tiles advance it by 1 each.
                                    splitModels.AddUIElementToHostGrid(item as UIElement, iRow, iColumn, 2, 2);
                                    iColumn += 2;
                                    break;
                                case RibbonControlSize.Middle:
                                    splitModels.AddUIElementToHostGrid(item as UIElement, iCurRow, iColumn, 2, 1);
                                        iColumn++;
                                        iCurRow += 2;
                                    break;
                                case RibbonControlSize.Small:
                                    splitModels.AddUIElementToHostGrid(item as UIElement, iCurRow, iColumn, 1, 1);
                                        iColumn++;
                                        iCurRow ++;
                                    break;
                            }
                        }
                    }
                }
                // A skipped fourth column can leave the counted rows short of the bands used.
                splitModels.SplitHostGrid(Math.Max(rowCount, iRow + 2), 4);
                splitModels.UpdateLayout();
            }
        }
        /// <summary>
        /// Returns the smallest row count whose four columns hold sum cells, rounded up to an even
        /// number so two-row bands fit, and never below 8. Example: sum 20 gives 5, rounded to 6,
        /// then raised to 8; sum 40 gives 10; sum 0 still gives 8.
        /// </summary>
        int getRowCount(int sum)
        {
            int iRow=1;
            while (4 * iRow < sum)
            {
                iRow++;
            }
            if ((iRow % 2) > 0)
                iRow++;
            if(iRow<8)
                iRow = 8;
            return iRow;
        }
        
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.IsLoaded)
            {
                // Builds and places the tiles first, so the refresh loop below sees the newly
                // added elements; it then applies the same text, status and theme refresh as the
                // requery handler.
                this.InitializeControl();
                foreach (object item in this.splitModels.ElementCollection)
                {
                    if (item is IStatusUpdate)
                    {
                        (item as IStatusUpdate).UpdateText();
                        (item as IStatusUpdate).UpdateStatus();

                        switch (ConfigService.SystemTheme)
                        {
                            case ThemeType.Black: case ThemeType.Sliver: case ThemeType.Blue:
                                (item as IStatusUpdate).UpdateSyle("./Fluent;component/Themes/Generic.xaml");
                                break;
                            case ThemeType.Generic:
                                (item as IStatusUpdate).UpdateSyle("./Fluent;component/Themes/Office2013/Generic.xaml");
                                break;
                        }
                    }
                }
            }
        }
    }
}
