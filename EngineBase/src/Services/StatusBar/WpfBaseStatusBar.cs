using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using EngineBase.GUI;

namespace EngineBase.Services.StatusBar
{
    /// <summary>
    /// The items of a WPF main window's status bar, found by the names the window gives them:
    /// Status (message), StatusPanel (mode), JobName, CoorText (cursor), progressBarItem with
    /// progressBar, and progressBarText.
    /// </summary>
    public class WpfBaseStatusBar
    {
        /// <summary>
        /// Held while a progress display is shown or hidden.
        /// </summary>
        public static readonly object lockObj = new object();

        readonly System.Windows.Controls.Primitives.StatusBar statusBar;
        readonly StatusBarItem messageItem;
        readonly StatusBarItem progressBarItem;
        readonly ProgressBar progressBar;
        readonly StatusBarItem progressBarText;

        public WpfBaseStatusBar(System.Windows.Controls.Primitives.StatusBar bar)
        {
            statusBar = bar;
            messageItem = bar.FindName("Status") as StatusBarItem;
            ModeStatusBarPanel = bar.FindName("StatusPanel") as StatusBarItem;
            JobNameOtherPosition = bar.FindName("JobName") as StatusBarItem;
            CursorStatusBarPanel = bar.FindName("CoorText") as StatusBarItem;
            progressBarItem = bar.FindName("progressBarItem") as StatusBarItem;
            progressBar = bar.FindName("progressBar") as ProgressBar;
            progressBarText = bar.FindName("progressBarText") as StatusBarItem;
            HideProgress();
        }

        public StatusBarItem CursorStatusBarPanel { get; private set; }

        public StatusBarItem JobNameOtherPosition { get; private set; }

        public StatusBarItem ModeStatusBarPanel { get; private set; }

        public void UpdateLayout()
        {
            statusBar.UpdateLayout();
        }

        /// <summary>
        /// A highlighted message is shown in bold.
        /// </summary>
        public void SetMessage(string message, bool highlighted)
        {
            messageItem.Content = message;
            messageItem.FontWeight = highlighted ? FontWeights.Bold : FontWeights.Normal;
        }

        /// <summary>
        /// Shows the progress bar at work percent with the task name beside it; warnings colour
        /// the bar orange and errors red.
        /// </summary>
        public void DisplayProgress(string name, int work, OperationStatus status)
        {
            progressBarItem.Visibility = Visibility.Visible;
            progressBarText.Visibility = Visibility.Visible;
            progressBar.Value = work;
            progressBarText.Content = name;
            if (status == OperationStatus.Error)
                progressBar.Foreground = Brushes.Red;
            else if (status == OperationStatus.Warning)
                progressBar.Foreground = Brushes.Orange;
            else
                progressBar.ClearValue(Control.ForegroundProperty);
        }

        public void HideProgress()
        {
            progressBarItem.Visibility = Visibility.Collapsed;
            progressBarText.Visibility = Visibility.Collapsed;
            progressBarText.Content = null;
        }
    }
}
