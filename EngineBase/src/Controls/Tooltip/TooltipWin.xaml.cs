/*
 * Shows a small tip window near the mouse cursor, with text or an image, and keeps one shared
 * instance in a static field. ShowTip creates and shows a new window only when none exists or the
 * current one's DialogResult has been set; otherwise it updates and moves the existing tip. The
 * showTime constructor starts a timer that closes the tip after that many milliseconds. OnClosed
 * clears the shared instance, so the next ShowTip builds a new one. Whenever the window moves, it
 * is clamped inside the primary work area.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace EngineBase.Controls.Tooltip
{
    /// <summary>
    /// TooltipWin.xaml 的交互逻辑
    /// </summary>
    public partial class TooltipWin : Window
    {
        /// <summary>
        /// Created only when the show time is positive.
        /// </summary>
        private DispatcherTimer _timer = null;
        public enum TooltipType
        {
            Text = 0,
            Image = 1,
            ImageText = 2
        }
        internal TooltipType _tipType = TooltipType.Text;
        internal Brush _brush = Brushes.Transparent;
        /// <summary>
        /// The tip reused by ShowTip; it is reset to null when the window closes.
        /// </summary>
        private static TooltipWin _instance = null;
        public TooltipWin(TooltipType tipType = TooltipType.Text)
        {
            InitializeComponent();
            this.LocationChanged += TooltipWin_LocationChanged;
            SolidColorBrush b = Brushes.Transparent;
            // Only the image layouts get an opaque white background; text tips keep the colours
            // from the XAML.
            if (tipType != TooltipType.Text) b = Brushes.White;
            if (b != Brushes.Transparent)
            {
                this.Background = b;
                // Set in the constructor because AllowsTransparency cannot change once the window
                // has been shown.
                this.AllowsTransparency = false;
                this.gridRoot.Background = b;
                this.txbTip.Background = b;
            }
            // A text tip is a borderless 300×200 window with the image hidden; image tips get a
            // bordered 600×500 window and a 32-pixel first row.
            if (tipType == TooltipType.Text)
            {
                this.WindowStyle = System.Windows.WindowStyle.None;
                this.imgTip.Visibility = System.Windows.Visibility.Collapsed;
                this.Width = 300;
                this.Height = 200;
                this.gridRoot.RowDefinitions[0].Height = new GridLength(1, GridUnitType.Star);
                this.gridRoot.RowDefinitions[1].Height = new GridLength(1, GridUnitType.Auto);
            }
            else
            {
                this.WindowStyle = WindowStyle.SingleBorderWindow;
                this.imgTip.Visibility = System.Windows.Visibility.Visible;
                this.imgTip.Stretch = Stretch.Uniform;
                this.Width = 600;
                this.Height = 500;
                this.gridRoot.RowDefinitions[0].Height = new GridLength(32, GridUnitType.Pixel);
                this.gridRoot.RowDefinitions[1].Height = new GridLength(1, GridUnitType.Star);
            }
        }

        private void TooltipWin_LocationChanged(object sender, EventArgs e)
        {
            // The primary work area in device-independent units, the units of Left, Top, Width
            // and Height.
            double SystemWidth = SystemParameters.WorkArea.Width;
            double SystemHeight = SystemParameters.WorkArea.Height;
            // Keeps the window fully on screen. For example, with a 1920×1040 work area and a
            // 300×200 tip, Left 1700 becomes 1620 and Top -10 becomes 0. Any exception from these
            // assignments is discarded.
            try
            {
                if (Top < 0) Top = 0;
                if (Top > SystemHeight - Height) Top = SystemHeight - Height;
                if (Left < 0) Left = 0;
                if (Left > SystemWidth - Width) Left = SystemWidth - Width;
            }
            catch { }
        }

        public TooltipWin(double showTime, TooltipType tipType = TooltipType.Text)
            : this(tipType)
        {
            // The show time is in milliseconds; with zero or less, the tip stays until it is
            // closed.
            if (showTime > 0.0)
            {
                _timer = new DispatcherTimer
                {
                    Interval = TimeSpan.FromMilliseconds(showTime)
                };
                // Stops the timer so it fires once, then closes the tip and drops the shared
                // instance.
                _timer.Tick += delegate(object s, EventArgs e)
                {
                    _timer.Stop();
                    Close();
                    _instance = null;
                };
                _timer.Start();
            }
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            // Stops the timer of a tip that was closed early, so the tick does not run for a
            // closed window.
            if (_timer != null) _timer.Stop();
            _instance = null;
        }
        /// <summary>
        /// The show time and tip type shape only a newly created window; a reused tip keeps its
        /// first timer and layout. A reused tip still gets the new text or image, error background
        /// and position.
        /// </summary>
        public static void ShowTip(string tip, double showTime = 2000, bool isErroTip = false, TooltipType tipType = TooltipType.Text, ImageSource imageSource = null)
        {
            if (_instance == null || _instance.DialogResult.HasValue)
            {
                _instance = new TooltipWin(showTime, tipType);

                _instance.WindowStartupLocation = WindowStartupLocation.Manual;
                _instance.txbTip.Text = tip;
                // The window is shown before it is positioned, so PresentationSource can return
                // its device transform below.
                _instance.Show();
            }
            if (isErroTip)
                _instance.txbTip.Background = Brushes.Red;
            else
                _instance.txbTip.Background = Brushes.Transparent;
            if (tipType == TooltipType.Text)
            {
                _instance.txbTip.Text = tip;
            }
            else
            {
                // For image types, only the image source is replaced; the text set when the tip
                // was created stays.
                _instance.imgTip.Source = imageSource;
            }
            // The cursor position comes in screen pixels and is converted to device-independent
            // units. The tip is placed 5 units to the right of it, and the assignment triggers the
            // screen-edge clamp.
            var point = new Point(System.Windows.Forms.Cursor.Position.X, System.Windows.Forms.Cursor.Position.Y);
            var source = PresentationSource.FromVisual(_instance);
            if (source != null && source.CompositionTarget != null)
                point = source.CompositionTarget.TransformFromDevice.Transform(point);
            _instance.Left = point.X + 5;
            _instance.Top = point.Y;
            _instance.UpdateLayout();
        }
        public static void CloseTip()
        {
            // Closing runs OnClosed, which clears the shared instance.
            if (_instance != null && !_instance.DialogResult.HasValue)
                _instance.Close();
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.IsLoaded)
            {
                // Grows the window by the height the text block's rendered size exceeds its set
                // Height, so 190 against 150 adds 40. If Height is unset (NaN), the comparison is
                // false and the window keeps its size.
                if (txbTip.ActualHeight - txbTip.Height > 0)
                    this.Height += txbTip.ActualHeight - txbTip.Height;
            }
        }
    }
}
