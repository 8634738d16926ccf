/*
 * Builds the options tile panel from the add-in tree path /Workbench/TileMenuItems when the
 * control loads, in a grid fixed at four columns. InitializeControl first sums cell weights to
 * size the grid in two-row bands. It then places tiles left to right, moving to the next band
 * whenever a tile would cross the fourth column. The weighting follows the same rules as the
 * placement, so the computed row count matches the rows used. After layout and on requery, tiles
 * implementing IStatusUpdate get their text, status and theme style refreshed; on language changes
 * only their text is refreshed.
 */
using EngineBase.Controls;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using ICSharpCode.Core;
using System.Collections;
using ICSharpCode.Core.Fluent;
using EngineBase;
using Fluent;

namespace FileMenuAddin.View
{
    /// <summary>
    /// Interaction logic for Options.xaml
    /// </summary>
    public partial class Options : UserControlEx
    {
        private static Options _instance;

        ICSharpCode.Core.IPropertyService propertyService;
        /// <summary>
        /// The instance is created on first access and reused after that; the constructor is still
        /// public.
        /// </summary>
        public static Options Instance
        { 
            get
            {
                if (_instance == null)
                   _instance = new Options();
                return _instance;
            }
        }
        public Options()
        {
            InitializeComponent();
            propertyService = ServiceSingleton.GetRequiredService<ICSharpCode.Core.IPropertyService>(true);
            // The handler is never removed here, so the property service keeps a reference to this
            // instance.
            propertyService.LanguageTypeChanged += OnLanguageTypeChanged;
        }
        private void OnLanguageTypeChanged(object sender, LanguageTypeChangedEnentArgs e)
        {

            // Languages other than Chinese and Default leave the AvalonDock culture unchanged.
            switch (e.NewLanguage)
            {
                case LanguageType.Chinese:
                    Xceed.Wpf.AvalonDock.Properties.Resources.Culture = System.Globalization.CultureInfo.GetCultureInfo("zh-Hans");
                    break;
                case LanguageType.Default:
                    Xceed.Wpf.AvalonDock.Properties.Resources.Culture = System.Globalization.CultureInfo.GetCultureInfo("en");
                    break;
            }

            foreach (object objButton in splitOptions.ElementCollection)
            {
                if (objButton is ICSharpCode.Core.IStatusUpdate)
                {
                    (objButton as ICSharpCode.Core.IStatusUpdate).UpdateText();
                }
                splitOptions.UpdateLayout();
            }
        }

        private void CommandManager_RequerySuggested(object sender, EventArgs e)
        {
            foreach (object objButton in splitOptions.ElementCollection)
            {
                if (objButton is ICSharpCode.Core.IStatusUpdate)
                {
                    (objButton as ICSharpCode.Core.IStatusUpdate).UpdateText();
                    (objButton as ICSharpCode.Core.IStatusUpdate).UpdateStatus(ForceSetControlStatusType.AfterSetLicenseLevel);
                    switch (ConfigService.SystemTheme)
                    {
                        case ThemeType.Black:
                        case ThemeType.Blue:
                        case ThemeType.Silver:
                            (objButton as ICSharpCode.Core.IStatusUpdate).UpdateSyle("./Fluent;component/Themes/Generic.xaml");
                            break;
                        case ThemeType.Office2007:
                            (objButton as ICSharpCode.Core.IStatusUpdate).UpdateSyle("./Fluent;component/Themes/Office2013/Generic.xaml");
                            break;
                    }
                }
            }
        }

        //初始化控件
        private void InitializeControl()
        {
            // The order the add-in tree returns decides where each tile lands.
            IList items = MenuService.CreateMenuItems(this ,this, "/Workbench/TileMenuItems", null, false);
            //add in order
            if (items != null && items.Count > 0)
            {
                // Cell weights are Large 4, Middle 2 and Mini 2, since a Mini tile takes a whole
                // column of its band. Each item is cast to Tile, so the add-in path must yield only tiles.
                int sum = 0;
                foreach (Tile tl in items)
                {
                    switch (tl.Size)
                    {
                        case RibbonControlSize.Large:
                            // A Large tile cannot start in the last column. When three columns of
                            // a band are used (sum % 8 == 6), the free column is counted before
                            // the tile is added, so sum stays 8 per finished band plus 2 per
                            // column used in the current one.
                            if (sum % 8 == 6)
                                sum += 2;
                            sum += 4;
                            break;
                        case RibbonControlSize.Middle:
                            sum += 2;
                            break;
                        case RibbonControlSize.Mini:
                            sum += 2;
                            break;
                    }
                }
                // The width is fixed at four columns and only the row count follows the cell
                // total. Each band of 8 cells is two rows tall, so two Large tiles give 2 rows.
                int row = (sum + 7) / 8 * 2;
                // No rows are added after placement, so the sum above must cover every band that
                // the loop below uses.
                splitOptions.SplitLeftGrid(row: row, col: 4);

                int currentrow = 0;
                int currentcol = 0;
                int intposition = 0;

                foreach (object objmenuitem in items)
                {
                    if (objmenuitem is UIElement)
                    {
                        if (objmenuitem is Tile)
                        {
                            // When the tile does not fit in the four columns, placement moves down
                            // one band, and each band is two rows tall.
                            if (currentcol >= 4 || (currentcol == 3 && (objmenuitem as Tile).Size == RibbonControlSize.Large))
                            {
                                currentcol = 0;
                                currentrow = currentrow + 2;
                            }
                            // Every tile starts at the band's top row, so any change to
                            // intposition after placing a tile does not carry over to the next
                            // tile.
                            intposition = currentrow;
                            switch ((objmenuitem as Tile).Size)
                            {
                                case RibbonControlSize.Large:
                                    // In the example, the first Large takes rows 0-1 and columns
                                    // 0-1, and the Middle takes rows 0-1 of column 2. The second
                                    // Large finds currentcol 3 and moves to rows 2-3, columns 0-1.
                                    splitOptions.AddUIElementToLeftGrid(objmenuitem as UIElement, currentrow, currentcol, 2, 2);
                                    currentcol = currentcol + 2;
                                    break;
                                case RibbonControlSize.Middle:
                                    splitOptions.AddUIElementToLeftGrid(objmenuitem as UIElement, intposition, currentcol, 2, 1);
                                    currentcol = currentcol + 1;
                                    intposition += 2;
                                    break;
                                case RibbonControlSize.Mini:
                                    // A Mini takes the top cell and leaves the lower cell of its
                                    // column empty, so it weighs 2, the same as a Middle.
                                    splitOptions.AddUIElementToLeftGrid(objmenuitem as UIElement, intposition, currentcol, 1, 1);
                                    currentcol = currentcol + 1;
                                    intposition += 1;
                                    break;
                            }
                        }
                    }
                }
                splitOptions.UpdateLayout();
            }
        }

        private int getRowCount(int sum)
        {
            // Returns the smallest row with 4 * row greater than sum, which is sum / 4 + 1 in
            // integer division. Sum 0 gives 1, and sum 8 or 9 gives 3.
            int row = 1;
            while (4 * row <= sum)
                row += 1;
            return row;
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The refresh below walks splitOptions only after InitializeControl has filled it.
            if (this.IsLoaded)
            {
                InitializeControl();

                foreach (object objButton in splitOptions.ElementCollection)
                {
                    if (objButton is ICSharpCode.Core.IStatusUpdate)
                    {
                        (objButton as ICSharpCode.Core.IStatusUpdate).UpdateText();
                        (objButton as ICSharpCode.Core.IStatusUpdate).UpdateStatus(ForceSetControlStatusType.AfterSetLicenseLevel);
                        switch (ConfigService.SystemTheme)
                        {
                            case ThemeType.Black:
                            case ThemeType.Blue:
                            case ThemeType.Silver:
                                (objButton as ICSharpCode.Core.IStatusUpdate).UpdateSyle("./Fluent;component/Themes/Generic.xaml");
                                break;
                            case ThemeType.Office2007:
                                (objButton as ICSharpCode.Core.IStatusUpdate).UpdateSyle("./Fluent;component/Themes/Office2013/Generic.xaml");
                                break;
                        }
                    }
                }
            }
        }


    }
}
