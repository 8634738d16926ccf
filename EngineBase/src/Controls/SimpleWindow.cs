/*
 * Turns a WindowEx into a floating widget driven by the template Grid "Part_FloatUI". Pressing the
 * left button on it drags the window; if the window is dropped near the top, left or right edge,
 * it is tucked mostly off screen and the edge is recorded in _isAutoHide. Hovering slides a tucked
 * window partly back into view, leaving the element clears the hide state, and a right-button
 * press opens a context menu built in OnApplyTemplate. _top and _left hold the last dropped
 * position, which RestoreFloatUILocation reapplies.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Microsoft.Windows.Shell;

using AppearanceManager = EngineBase.ThemeEx.AppearanceManager;
namespace EngineBase.Controls
{
    /// <summary>
    /// Extended window class with Modern UI specific options.
    /// </summary>
    [
        TemplatePart(Name = Part_FloatUI, Type = typeof(Grid)),
    ]
    public class SimpleWindow : WindowEx
    {
        #region Public fields
        /// <summary>
        /// The template must name its Grid with this value for the drag, hover and menu handlers to
        /// be attached.
        /// </summary>
        internal const string Part_FloatUI = "Part_FloatUI";
        #endregion
        protected MenuItem _Back;

        protected MenuItem _Select;

        protected MenuItem _Exit;

        protected Grid _FloatUI;

        protected ContextMenu _menu;

        static SimpleWindow()
        {
            Type styleKeyType = typeof(SimpleWindow);
            DefaultStyleKeyProperty.OverrideMetadata(styleKeyType, new FrameworkPropertyMetadata(styleKeyType));
        }
        /// <summary>
        /// The first remembered position is 100 units from the top and 100 from the right edge of
        /// the primary work area, measured when the window is created.
        /// </summary>
        protected double _top = 100;
        protected double _left = SystemParameters.WorkArea.Width - 100;
        /// <summary>
        /// Records which edge the window is tucked behind; NoHide means it is fully placed.
        /// </summary>
        protected AutoHideSide _isAutoHide = AutoHideSide.NoHide;
        public SimpleWindow()
        {
            DefaultStyleKey = typeof(SimpleWindow);
        }
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The menu items and the menu are rebuilt every time the template is applied, so the
            // MenuItem properties return null before that.
            _Back = new MenuItem() { Header = "返回视图", Name = "GoBackView" };
            _Select = new MenuItem() { Header = "业务选择", Name = "ModelsSelect" };
            _Exit = new MenuItem() { Header = "退出系统", Name = "Exit" };
            _FloatUI = this.GetTemplateChild(Part_FloatUI) as Grid;
            // Without the template part, no handler opens the menu or drags the window.
            if (_FloatUI != null)
            {
                _FloatUI.PreviewMouseLeftButtonDown += _FloatUI_PreviewMouseLeftButtonDown;
                _FloatUI.PreviewMouseRightButtonDown += _FloatUI_PreviewMouseRightButtonDown;
                _FloatUI.MouseEnter += _FloatUI_MouseEnter;
                _FloatUI.MouseLeave += _FloatUI_MouseLeave;
            }
            _menu = new ContextMenu();
            // Merges two MahApps.Metro resource dictionaries so the context menu picks up those
            // control styles and colours.
            _menu.Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = new Uri("/MahApps.Metro;component/Styles/Controls.xaml", UriKind.Relative) });
            _menu.Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = new Uri("/MahApps.Metro;component/Styles/Colors.xaml", UriKind.Relative) });
            _menu.Items.Add(_Back);
            _menu.Items.Add(_Select);
            _menu.Items.Add(new Separator());
            _menu.Items.Add(_Exit);
        }

        public MenuItem MenuItemBack { get { return _Back; } }
        public MenuItem MenuItemSelect { get { return _Select; } }
        public MenuItem MenuItemExit { get { return _Exit; } }

        /// <summary>
        /// Reapplies the edge check, so a remembered tucked spot stays tucked: a stored Top of -50
        /// is below 15, so it is set to -50 again and the side becomes Top.
        /// </summary>
        public void RestoreFloatUILocation()
        {
            this.Top = _top;
            this.Left = _left;
            UpdateLocation(true);
        }
        #region Private methods
        private void _FloatUI_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove returns only after the button is released, so the edge check sees the final
            // drop position.
            this.DragMove();
            // Snapping happens only from the NoHide state; otherwise the call just resets the
            // state to NoHide.
            UpdateLocation(this._isAutoHide == AutoHideSide.NoHide);
        }
        private void _FloatUI_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (_menu != null)
            {
                _menu.IsOpen = true;
            }
        }
        private void _FloatUI_MouseEnter(object sender, MouseEventArgs e)
        {
            bool _Updated = VisualStateManager.GoToElementState((FrameworkElement)_FloatUI, "MouseEnterState", true);
            // Pulls a tucked window back partway; on a 1920-wide work area, a right-tucked window
            // moves to Left 1858.
            switch (_isAutoHide)
            {
                case AutoHideSide.Top:
                    this.Top = -8;
                    break;
                case AutoHideSide.Left:
                    this.Left = 2;
                    break;
                case AutoHideSide.Right:
                    this.Left = SystemParameters.WorkArea.Width - 62;
                    break;
            }
        }
        private void _FloatUI_MouseLeave(object sender, MouseEventArgs e)
        {
            bool _Updated = VisualStateManager.GoToElementState((FrameworkElement)_FloatUI, "MouseLeaveState", true);
            // After the pointer leaves, the state is NoHide, so the next drag may snap again.
            _isAutoHide = AutoHideSide.NoHide;
        }

        /// <summary>
        /// Uses a 15-unit threshold at the top and left and 80 units at the right. With a 1920-wide
        /// work area, a drop at Left 1850 moves to 1910 and records Right. A drop at Top 10 and
        /// Left 5 sets both to -50, and the side ends as Left because the later check overwrites
        /// it. The resulting position is stored in _top and _left.
        /// </summary>
        private void UpdateLocation(bool updateLoction = false)
        {
            if (updateLoction)
            {
                if (this.Top < 15)
                {
                    this.Top = -50;
                    _isAutoHide = AutoHideSide.Top;
                }
                if (this.Left < 15)
                {
                    this.Left = -50;
                    _isAutoHide = AutoHideSide.Left;
                }
                else if (this.Left > SystemParameters.WorkArea.Width - 80)
                {
                    this.Left = SystemParameters.WorkArea.Width - 10;
                    _isAutoHide = AutoHideSide.Right;
                }
                _top = this.Top;
                _left = this.Left;
            }
            else
                _isAutoHide = AutoHideSide.NoHide;
        }
        #endregion
    }
}
