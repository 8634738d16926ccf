/*
 * Builds a tile panel from the add-in tree path /Workbench/TileModels when the control loads, in a
 * grid about as tall as it is wide. InitializeControl sums cell weights per tile, and getRowCount
 * turns that sum into a side length of at most 4. Tiles are then placed left to right in bands of
 * two rows, and the grid is extended downward if the last band runs past the square. After layout
 * and on requery, tiles implementing IStatusUpdate get their text, status and theme style
 * refreshed; on language changes only their text is refreshed.
 */
using EngineBase.Controls;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using ICSharpCode.Core;
using ICSharpCode.Core.Fluent;
using System.Collections;
using EngineBase;
using Fluent;

namespace FileMenuAddin.View
{
    /// <summary>
    /// Interaction logic for Models.xaml
    /// </summary>
    public partial class Models : UserControlEx
    {
        private static Models _instance;

        ICSharpCode.Core.IPropertyService propertyService;

        /// <summary>
        /// The instance is created on first access and reused after that, though the public
        /// constructor still allows separate instances.
        /// </summary>
        public static Models Instance
        { 
            get
            {
                if (_instance == null)
                   _instance = new Models();
                return _instance;
            }
        }

        public Models()
        {
            InitializeComponent();
            propertyService = ServiceSingleton.GetRequiredService<ICSharpCode.Core.IPropertyService>(true);
            // The handler is never removed in this class, so the property service keeps a
            // reference to the instance.
            propertyService.LanguageTypeChanged += OnLanguageTypeChanged;
        }

        private void OnLanguageTypeChanged(object sender, LanguageTypeChangedEnentArgs e)
        {

            // Only Chinese and Default set the AvalonDock resource culture. Any other language
            // keeps the previous culture, but tile texts are still refreshed.
            switch (e.NewLanguage)
            {
                case LanguageType.Chinese:
                    Xceed.Wpf.AvalonDock.Properties.Resources.Culture = System.Globalization.CultureInfo.GetCultureInfo("zh-Hans");
                    break;
                case LanguageType.Default:
                    Xceed.Wpf.AvalonDock.Properties.Resources.Culture = System.Globalization.CultureInfo.GetCultureInfo("en");
                    break;
            }

            foreach (object objButton in splitModels.ElementCollection)
            {
                if (objButton is ICSharpCode.Core.IStatusUpdate)
                {
                    (objButton as ICSharpCode.Core.IStatusUpdate).UpdateText();
                }
                splitModels.UpdateLayout();
            }
        }

        private void CommandManager_RequerySuggested(object sender, EventArgs e)
        {
            foreach (object objButton in splitModels.ElementCollection)
            {
                if (objButton is ICSharpCode.Core.IStatusUpdate)
                {
                    (objButton as ICSharpCode.Core.IStatusUpdate).UpdateText();
                    (objButton as ICSharpCode.Core.IStatusUpdate).UpdateStatus(ForceSetControlStatusType.AfterSetLicenseLevel);
                    // Black, Blue and Silver share the generic Fluent theme, and Office2007 uses
                    // the Office2013 one. Any other theme leaves the tile's style unchanged.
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
            // Tiles are placed in the order the add-in tree returns them.
            IList items = MenuService.CreateMenuItems(this,this, "/Workbench/TileModels", null, false);
            //add in order
            if (items != null && items.Count > 0)
            {
                // Cell weights are Large 4 (two rows by two columns), Middle 2 (two rows by one
                // column) and Mini 1. Because each item is cast to Tile, the path must yield Tile
                // items only.
                int sum = 0;
                foreach (Tile tl in items)
                {
                    switch (tl.Size)
                    {
                        case RibbonControlSize.Large:
                            sum += 4;
                            break;
                        case RibbonControlSize.Middle:
                            sum += 2;
                            break;
                        case RibbonControlSize.Mini:
                            sum += 1;
                            break;
                    }
                }
                // For example, Large, Middle and three Mini give 4+2+1+1+1 = 9, so the side is 3.
                int row = getRowCount(sum);
                splitModels.SplitHostGrid(row, row);
               
                // currentrow is the top row of the current band and currentcol the next free
                // column. intposition is the row that a Middle or Mini tile goes into, and bottom
                // is one past the lowest row used so far.
                int currentrow = 0;
                int currentcol = 0;
                int intposition = 0;
                int bottom = 0;

                foreach (object objmenuitem in items)
                {
                    if (objmenuitem is UIElement)
                    {
                        if (objmenuitem is Tile)
                        {
                            // A Mini tile on the band's upper row leaves the lower row of its
                            // column for the next Mini; any other tile starts at the next column.
                            if (intposition != currentrow && (objmenuitem as Tile).Size != RibbonControlSize.Mini)
                            {
                                currentcol = currentcol + 1;
                                intposition = currentrow;
                            }
                            // Once the row width, which equals the side length, cannot hold the
                            // tile, placement moves on to the next band of two rows.
                            if (currentcol + ((objmenuitem as Tile).Size == RibbonControlSize.Large ? 2 : 1) > row)
                            {
                                currentcol = 0;
                                currentrow = currentrow + 2;
                                intposition = currentrow;
                            }
                            // A Mini reaches only its own row, while Large and Middle tiles span
                            // both rows of the band.
                            bottom = Math.Max(bottom, (objmenuitem as Tile).Size == RibbonControlSize.Mini ? intposition + 1 : currentrow + 2);
                            switch ((objmenuitem as Tile).Size)
                            {
                                case RibbonControlSize.Large:
                                    // In the example with side 3, the Large tile takes rows 0-1
                                    // and columns 0-1, and the Middle tile takes rows 0-1 of
                                    // column 2. The first Mini then fails the width test and opens
                                    // the band at row 2.
                                    splitModels.AddUIElementToHostGrid(objmenuitem as UIElement, currentrow, currentcol, 2, 2);
                                    currentcol = currentcol + 2;
                                    break;
                                case RibbonControlSize.Middle:
                                    splitModels.AddUIElementToHostGrid(objmenuitem as UIElement, intposition, currentcol, 2, 1);
                                    currentcol = currentcol + 1;
                                    break;
                                case RibbonControlSize.Mini:
                                    splitModels.AddUIElementToHostGrid(objmenuitem as UIElement, intposition, currentcol, 1, 1);
                                    // A Mini drops to the lower cell of its column only while that
                                    // row lies inside the square. In the example there is no row
                                    // 3, so the Minis fill columns 0, 1 and 2 of row 2, and bottom
                                    // ends at 3.
                                    if (intposition == currentrow && currentrow + 1 < row)
                                    {
                                        intposition += 1;
                                    }
                                    else
                                    {
                                        currentcol = currentcol + 1;
                                        intposition = currentrow;
                                    }
                                    break;
                            }
                        }
                    }
                }
                // The square can be shorter than the bands used, so rows are added for the last band.
                splitModels.SplitHostGrid(Math.Max(row, bottom), row);
                splitModels.UpdateLayout();
            }
        }

        private int getRowCount(int sum)
        {
            int row = 1;
            // The side grows until its square holds sum cells, but stops at 4. Sum 9 gives 3,
            // while sum 10 and sum 30 both give 4; sum 0 or 1 gives 1.
            while (row * row < sum &&  row%4!=0)
                row += 1;
            return row;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The refresh loop must run after InitializeControl, because it walks the elements
            // that the layout has just added to splitModels.
            if (this.IsLoaded)
            {
                InitializeControl();

                foreach (object objButton in splitModels.ElementCollection)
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
