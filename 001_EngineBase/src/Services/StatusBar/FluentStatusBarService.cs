using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ICSharpCode.Core;
using EngineBase.GUI;

namespace EngineBase.Services.StatusBar
{
    /// <summary>
    /// The items of the Fluent main window's status bar, found by the names the window gives
    /// them: Status (message), JobName, CoorText, progressBarItem with progressBar, and
    /// progressBarText.
    /// </summary>
    public class FluentBaseStatusBar
    {
        readonly Fluent.StatusBar statusBar;
        readonly Fluent.StatusBarItem progressBarItem;
        readonly ProgressBar progressBar;
        readonly Fluent.StatusBarItem progressBarText;

        public FluentBaseStatusBar(Fluent.StatusBar bar)
        {
            statusBar = bar;
            MessagePanel = bar.FindName("Status") as Fluent.StatusBarItem;
            JobNamePanel = bar.FindName("JobName") as Fluent.StatusBarItem;
            progressBarItem = bar.FindName("progressBarItem") as Fluent.StatusBarItem;
            progressBar = bar.FindName("progressBar") as ProgressBar;
            progressBarText = bar.FindName("progressBarText") as Fluent.StatusBarItem;
            HideProgress();
        }

        public Fluent.StatusBarItem MessagePanel { get; private set; }

        /// <summary>
        /// Shows the cursor, other positions and the online mode.
        /// </summary>
        public Fluent.StatusBarItem JobNamePanel { get; private set; }

        public void UpdateLayout()
        {
            statusBar.UpdateLayout();
        }

        public void SetMessage(string message, bool highlighted)
        {
            MessagePanel.Content = message;
            MessagePanel.FontWeight = highlighted ? FontWeights.Bold : FontWeights.Normal;
        }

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

    /// <summary>
    /// The status bar service of the Fluent main window. Its texts are those of
    /// WpfStatusBarService; the Fluent bar shows positions and mode in its JobName item.
    /// </summary>
    public class FluentStatusBarService : IStatusBarService
    {
        readonly FluentBaseStatusBar statusBar;

        public FluentStatusBarService(FluentBaseStatusBar _statusBar)
        {
            this.statusBar = _statusBar;
        }

        public void Update()
        {
            statusBar.UpdateLayout();
        }

        public void SetCaretPosition(string x, string y, string charOffset)
        {
            if (charOffset == "")
                statusBar.JobNamePanel.Content = "";
            else
                statusBar.JobNamePanel.Content = StringParser.Parse("${res:StatusBarService.CursorStatusBarPanelText}",
                   new StringTagPair("Line", string.Format("{0,-10}", x)),
                   new StringTagPair("Column", string.Format("{0,-10}", y)),
                   new StringTagPair("Unit", string.Format("{0,-5}", charOffset)));
        }

        public void SetOtherPosition(string x, string y, string unit)
        {
            if (unit == "")
                statusBar.JobNamePanel.Content = "";
            else
                statusBar.JobNamePanel.Content = StringParser.Parse("${res:StatusBarService.CursorStatusBarPanelText}",
                    new StringTagPair("Line", string.Format("{0,-10}", x)),
                    new StringTagPair("Column", string.Format("{0,-10}", y)),
                    new StringTagPair("Unit", string.Format("{0,-5}", unit))) + " " + statusBar.JobNamePanel.Content;
        }

        public void SetOnlineMode(bool onlineMode)
        {
            statusBar.JobNamePanel.Content = onlineMode ? SystemStringService.GetResourceString("StatusBarService.Modes.Online")
                : SystemStringService.GetResourceString("StatusBarService.Modes.Offline");
        }

        public void SetMessage(string message, bool highlighted = false, IImage icon = null)
        {
            statusBar.SetMessage(message, highlighted);
        }

        public object LockObject
        {
            get { return WpfBaseStatusBar.lockObj; }
        }

        public void DisplayPro(string name, int work, OperationStatus operateStatus)
        {
            statusBar.DisplayProgress(name, work, operateStatus);
        }

        /// <summary>
        /// null means cancelled, true finished, false finished with an error.
        /// </summary>
        public void HidePro(bool? isFinished = true)
        {
            if (isFinished == null)
                statusBar.SetMessage(SystemStringService.GetResourceString("StatusBarService.Message.CancelFinished"), false);
            else if (isFinished == true)
                statusBar.SetMessage(SystemStringService.GetResourceString("StatusBarService.Message.Finished"), false);
            else
                statusBar.SetMessage(SystemStringService.GetResourceString("StatusBarService.Message.ErroFinished"), false);
            statusBar.HideProgress();
        }
    }
}
