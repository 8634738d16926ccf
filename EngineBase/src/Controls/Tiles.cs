/*
 * Provides a single-pane templated control that lays out child elements in a grid of fixed
 * 128-pixel cells. The static constructor makes the type use its own theme style, OnApplyTemplate
 * caches the named template parts, and the host grid part is the one the remaining members work
 * on. Callers split the host grid into rows and columns with SplitHostGrid, then place elements
 * with AddUIElementToHostGrid. Before a template is applied the host grid is null, so those calls
 * do nothing and the getters return 0 or null.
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
    // 左版面核心
    [TemplatePart(Name = Part_ScrollView, Type = typeof(ScrollViewer))]
    [TemplatePart(Name = Part_Grid, Type = typeof(Grid))]
    public class Tiles : UserControl
    {
        /// <summary>
        /// 定义PART：
        /// </summary>
        internal const string Part_MainGrid = "Part_MainGrid";
        internal const string Part_ScrollView = "Part_ScrollView";
        internal const string Part_Grid = "Part_Grid";

        /// <summary>
        /// 列表
        /// </summary>
        protected Grid _MainGrid;

        /// <summary>
        /// 左版面核心
        /// </summary>
        protected ScrollViewer _ScrollView;
        protected Grid _Grid;


        /// <summary>
        /// 构造函数中设置的静态数据（默认样式）
        /// </summary>
        static Tiles()
        {
            var type = typeof(Tiles);
            // Points the default style key at Tiles so the theme template supplying the named
            // parts is found.
            DefaultStyleKeyProperty.OverrideMetadata(type, new FrameworkPropertyMetadata(type));
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public Tiles()
        {

        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            _MainGrid = GetTemplateChild(Part_MainGrid) as Grid;
            _ScrollView = GetTemplateChild(Part_ScrollView) as ScrollViewer;
            // A missing part or one of another type leaves the field null; the members below check
            // _Grid before use.
            _Grid = GetTemplateChild(Part_Grid) as Grid;

            // Merges a theme dictionary, named by a relative component URI, into this control's
            // resources each time a template is applied.
            Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = new Uri(@"./Fluent;Component/Themes/Generic.xaml", UriKind.Relative) });
        }

        /// <summary>
        /// 获取宿主Grid的实际宽度
        /// </summary>
        public double HostGridActualWidth
        {
            get
            {
                // Returns 0 before the template exists; ActualWidth also stays 0 until the first
                // layout pass.
                if (_Grid == null)
                    return 0;
                return _Grid.ActualWidth;
            }
        }

        /// <summary>
        /// 获取宿主Grid的实际高度
        /// </summary>
        public double HostGridActualHeight
        {
            get
            {
                if (_Grid == null)
                    return 0;
                return _Grid.ActualHeight;
            }
        }

        /// <summary>
        /// 对宿主Grid分栏
        /// </summary>
        /// <param name="col">列数</param>
        /// <param name="row">行数</param>
        public void SplitHostGrid(int row, int col)
        {
            // Clears old definitions, then adds fixed 128-pixel rows and columns: (3, 4) yields a
            // 512 by 384 grid. Zero or negative counts add none, leaving one implicit cell.
            if (_Grid != null)
            {
                _Grid.ColumnDefinitions.Clear();
                for (int i = 0; i < col; i++)
                {
                    _Grid.ColumnDefinitions.Add(new ColumnDefinition() { MaxWidth = 128, MinWidth = 128 });
                }

                _Grid.RowDefinitions.Clear();
                for (int i = 0; i < row; i++)
                {
                    _Grid.RowDefinitions.Add(new RowDefinition() { MaxHeight = 128, MinHeight = 128 });
                }
            }
        }

        /// <summary>
        /// 获取宿主Grid的子控件集合
        /// </summary>
        public UIElementCollection ElementCollection
        {
            get
            {
                // Callers must handle null here before the template is applied.
                if (_Grid == null)
                    return null;
                return _Grid.Children;
            }
        }

        /// <summary>
        /// 载入UIElement控件到宿主Grid
        /// </summary>
        /// <param name="element">载入的控件</param>
        /// <param name="col">列号</param>
        /// <param name="row">行号</param>
        /// <param name="colSpan">列统跨度</param>
        /// <param name="rowSpan">行统跨度</param>
        public void AddUIElementToHostGrid(UIElement element, int row, int col,
            int rowSpan = 1, int colSpan = 1)
        {
            // Row and column index the table built by SplitHostGrid; spans default to one cell,
            // and the element is dropped if the template is absent.
            if (_Grid != null)
            {
                _Grid.Children.Add(element);
                Grid.SetRow(element, row);
                Grid.SetRowSpan(element, rowSpan);
                Grid.SetColumn(element, col);
                Grid.SetColumnSpan(element, colSpan);
            }
        }
    }
}
