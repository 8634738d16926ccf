/*
 * Provides a two-pane control whose layout comes from a theme template. The static constructor
 * points the default style key at this type, OnApplyTemplate caches the named parts in the
 * protected fields, and every other member works through those cached parts. LeftGridWidth and
 * RightGridWidth set the star widths of the main grid's first two columns, and RightGridChild
 * swaps one element inside the right grid. The left grid is laid out as fixed 128-pixel cells by
 * SplitLeftGrid and filled by AddUIElementToLeftGrid. Before a template is applied the parts are
 * null, so the methods do nothing and the getters return 0 or null.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Resources;

namespace EngineBase.Controls
{
    // 定义PART：
    // 列表
    [TemplatePart(Name = Part_MainGrid, Type = typeof(Grid))]
    // 拆分器
    [TemplatePart(Name = Part_Split, Type = typeof(GridSplitter))]

    // 右版面核心
    [TemplatePart(Name = Part_ScrollViewRight, Type = typeof(ScrollViewer))]
    [TemplatePart(Name = Part_RightGrid, Type = typeof(Grid))]

    // 左版面核心
    [TemplatePart(Name = Part_ScrollViewLeft, Type = typeof(ScrollViewer))]
    [TemplatePart(Name = Part_LeftGrid, Type = typeof(Grid))]
    public class Splitter : UserControl
    {
        /// <summary>
        /// 定义PART：
        /// </summary>
        internal const string Part_MainGrid = "Part_MainGrid";
        internal const string Part_Split = "Part_Split";
        internal const string Part_ScrollViewRight = "Part_ScrollViewRight";
        internal const string Part_RightGrid = "Part_RightGrid";
        internal const string Part_ScrollViewLeft = "Part_ScrollViewLeft";
        internal const string Part_LeftGrid = "Part_LeftGrid";

        /// <summary>
        /// 列表
        /// </summary>
        protected Grid _MainGrid;

        /// <summary>
        /// 拆分器
        /// </summary>
        protected GridSplitter _Split;

        /// <summary>
        /// 右版面核心
        /// </summary>
        protected ScrollViewer _ScrollViewRight;
        protected Grid _RightGrid;

        /// <summary>
        /// 左版面核心
        /// </summary>
        protected ScrollViewer _ScrollViewLeft;
        protected Grid _LeftGrid;

        #region 左版面依赖属性

        /// <summary>
        /// Default 300; the callback turns it into a star width for column 0, so it is a proportion
        /// against RightGridWidth, not pixels: 300 and 100 give the left column three quarters of
        /// the width the two star columns share.
        /// </summary>
        public static readonly DependencyProperty LeftGridWidthProperty =
            DependencyProperty.Register("LeftGridWidth",
            typeof(int),
            typeof(Splitter),
            new UIPropertyMetadata(300,
            new PropertyChangedCallback(LeftGridWidthPropertyChanged)));

        #endregion

        #region 右版面依赖属性

        /// <summary>
        /// The default of 0 never reaches the grid, because property-changed callbacks do not run
        /// for default values, so column 1 keeps its template width until a value is set.
        /// </summary>
        public static readonly DependencyProperty RightGridWidthProperty =
            DependencyProperty.Register("RightGridWidth",
            typeof(int),
            typeof(Splitter),
            new UIPropertyMetadata(0,
            new PropertyChangedCallback(RightGridWidthPropertyChanged)));

        public static readonly DependencyProperty RightGridChildProperty =
            DependencyProperty.Register("RightGridChild",
            typeof(UIElement),
            typeof(Splitter),
            new UIPropertyMetadata(null,
            new PropertyChangedCallback(RightGridChildPropertyChanged)));

        #endregion

        /// <summary>
        /// 构造函数中设置的静态数据（默认样式）
        /// </summary>
        static Splitter()
        {
            var type = typeof(Splitter);
            // Makes the control use the implicit style keyed by the Splitter type, which must
            // supply the template with the named parts.
            DefaultStyleKeyProperty.OverrideMetadata(type, new FrameworkPropertyMetadata(type));
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public Splitter()
        {

        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Each as cast leaves its field null if the part is missing or of another type, which
            // is why every member below checks its field first.
            _MainGrid = GetTemplateChild(Part_MainGrid) as Grid;
            _Split = GetTemplateChild(Part_Split) as GridSplitter;
            _ScrollViewRight = GetTemplateChild(Part_ScrollViewRight) as ScrollViewer;
            _RightGrid = GetTemplateChild(Part_RightGrid) as Grid;
            _ScrollViewLeft = GetTemplateChild(Part_ScrollViewLeft) as ScrollViewer;
            _LeftGrid = GetTemplateChild(Part_LeftGrid) as Grid;

            Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = new Uri(@"./Fluent;Component/Themes/Generic.xaml", UriKind.Relative) });
        }

        #region 左版面属性

        public int LeftGridWidth
        {
            get { return (int)GetValue(LeftGridWidthProperty); }
            set { SetValue(LeftGridWidthProperty, value); }
        }

        /// <summary>
        /// The main grid's template needs at least one column or the index throws. A value set
        /// before the template is applied is not pushed to the grid later, since OnApplyTemplate
        /// does not reapply it.
        /// </summary>
        private static void LeftGridWidthPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var layout = d as Splitter;
            if (layout._MainGrid != null)
                layout._MainGrid.ColumnDefinitions[0].Width = new GridLength((int)e.NewValue, GridUnitType.Star);
        }

        #endregion

        #region 右版面属性

        public int RightGridWidth
        {
            get { return (int)GetValue(RightGridWidthProperty); }
            set { SetValue(RightGridWidthProperty, value); }
        }

        /// <summary>
        /// Targets column 1, so the main grid template needs at least two column definitions.
        /// </summary>
        private static void RightGridWidthPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var layout = d as Splitter;
            if (layout._MainGrid != null)
                layout._MainGrid.ColumnDefinitions[1].Width = new GridLength((int)e.NewValue, GridUnitType.Star);
        }

        public UIElement RightGridChild
        {
            get { return (UIElement)GetValue(RightGridChildProperty); }
            set { SetValue(RightGridChildProperty, value); }
        }

        /// <summary>
        /// Removing the old value first keeps at most one element from this property in the right
        /// grid; other children are untouched. A null new value only clears the previous element.
        /// </summary>
        private static void RightGridChildPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var layout = d as Splitter;
            if (layout._RightGrid != null)
            {
                if (layout._RightGrid.Children.Contains((UIElement)e.OldValue))
                {
                    layout._RightGrid.Children.Remove((UIElement)e.OldValue);
                }
                if (e.NewValue != null)
                    layout._RightGrid.Children.Add((UIElement)e.NewValue);
            }
        }

        #endregion

        /// <summary>
        /// 获取左宿主Grid的实际宽度
        /// </summary>
        public double LeftGridActualWidth
        {
            get
            {
                if (_LeftGrid == null)
                    return 0;
                return _LeftGrid.ActualWidth;
            }
        }

        /// <summary>
        /// 获取左宿主Grid的实际高度
        /// </summary>
        public double LeftGridActualHeight
        {
            get
            {
                if (_LeftGrid == null)
                    return 0;
                return _LeftGrid.ActualHeight;
            }
        }

        /// <summary>
        /// 对左宿主Grid分栏
        /// </summary>
        /// <param name="col">列数</param>
        /// <param name="row">行数</param>
        public void SplitLeftGrid(int row, int col)
        {
            // Rebuilds the table from scratch with every cell pinned to 128 pixels; note row comes
            // first, so (2, 3) gives a 384 by 256 grid. Counts of zero or less add nothing,
            // leaving one cell, and existing children keep indices that Grid clamps to the last
            // row or column.
            if (_LeftGrid != null)
            {
                _LeftGrid.ColumnDefinitions.Clear();
                for (int i = 0; i < col; i++)
                {
                    _LeftGrid.ColumnDefinitions.Add(new ColumnDefinition() { MaxWidth = 128, MinWidth = 128 });
                }

                _LeftGrid.RowDefinitions.Clear();
                for (int i = 0; i < row; i++)
                {
                    _LeftGrid.RowDefinitions.Add(new RowDefinition() { MaxHeight = 128, MinHeight = 128 });
                }
            }
        }

        /// <summary>
        /// 获取左宿主Grid的子控件集合
        /// </summary>
        public UIElementCollection ElementCollection
        {
            get
            {
                // Returns null, not an empty collection, before the template is applied.
                if (_LeftGrid == null)
                    return null;
                return _LeftGrid.Children;
            }
        }

        /// <summary>
        /// 载入UIElement控件到左宿主Grid
        /// </summary>
        /// <param name="element">载入的控件</param>
        /// <param name="col">列号</param>
        /// <param name="row">行号</param>
        /// <param name="colSpan">列统跨度</param>
        /// <param name="rowSpan">行统跨度</param>
        public void AddUIElementToLeftGrid(UIElement element, int row, int col,
            int rowSpan = 1, int colSpan = 1)
        {
            // Does nothing before the template is applied; row and column index the table built by
            // SplitLeftGrid.
            if (_LeftGrid != null)
            {
                _LeftGrid.Children.Add(element);
                Grid.SetRow(element, row);
                Grid.SetRowSpan(element, rowSpan);
                Grid.SetColumn(element, col);
                Grid.SetColumnSpan(element, colSpan);
            }
        }
    }
}
