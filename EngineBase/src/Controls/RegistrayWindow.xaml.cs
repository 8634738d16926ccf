/*
 * Shows a modal activation dialog that displays the machine's hardware code, lets the user pick a
 * .lic license file and load it, and records which button closed the window. The window binds to
 * its own properties for title, message and image. While open it blurs the first window in the
 * application's window collection and clears the effect when closed. The static Show creates and
 * displays the dialog on the application dispatcher when one exists, then returns Cancel if no
 * current user is loaded, and otherwise the recorded button result.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using EngineBase.Encryption;

namespace EngineBase.Controls
{
    /// <summary>
    /// RegistrayWindow.xaml 的交互逻辑
    /// </summary>
    public partial class RegistrayWindow : Window
    {
        /// <summary>
        /// Both styles are looked up from window resources in the constructor; each stays null if
        /// the found resource is not a Style.
        /// </summary>
        private Style normalButtonStyle = null;
        private Style notNormalButtonStyle = null;

        /// <summary>
        /// Set by each button handler just before closing; the title-bar close button leaves it at
        /// None.
        /// </summary>
        public TELSAVELMessageBoxResult Result = TELSAVELMessageBoxResult.None;

        private double maxWidth = 600;
        /// <summary>
        /// Height of the primary screen's working area less 10 pixels, read once when the window is
        /// created.
        /// </summary>
        private double maxHeight = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height - 10;


        private string _messageBoxTitle;
        public string MessageBoxTitle { get { return _messageBoxTitle; } set { _messageBoxTitle = value; } }

        private string _messageBoxText;
        public string MessageBoxText { get { return _messageBoxText; } set { _messageBoxText = value; } }

        private string _imageSource;
        public string ImageSource { get { return _imageSource; } set { _imageSource = value; } }

        /// <summary>
        /// Write-only: NormalButtonStyle applies the normal style and also moves keyboard focus to
        /// this button, so the last button set this way holds focus; any other ButtonStyle value is
        /// ignored.
        /// </summary>
        public ButtonStyle CancelButtonStyle
        {
            set
            {
                if (value == ButtonStyle.NormalButtonStyle)
                {
                    this.CancelButton.Style = normalButtonStyle;
                    this.CancelButton.Focus();
                }
                else if (value == ButtonStyle.NotNormalButtonStyle)
                {
                    this.CancelButton.Style = notNormalButtonStyle;
                }
            }
        }

        public ButtonStyle YesButtonStyle
        {
            set
            {
                if (value == ButtonStyle.NormalButtonStyle)
                {
                    this.YesButton.Style = normalButtonStyle;
                    this.YesButton.Focus();
                }
                else if (value == ButtonStyle.NotNormalButtonStyle)
                {
                    this.YesButton.Style = notNormalButtonStyle;
                }
            }
        }

        public ButtonStyle NoButtonStyle
        {
            set
            {
                if (value == ButtonStyle.NormalButtonStyle)
                {
                    this.NoButton.Style = normalButtonStyle;
                    this.NoButton.Focus();
                }
                else if (value == ButtonStyle.NotNormalButtonStyle)
                {
                    this.NoButton.Style = notNormalButtonStyle;
                }
            }
        }

        private string _licensePath;
        /// <summary>
        /// Defaults to the bare file name "TELSAVEL.lic", and the browse handler replaces it with
        /// the full path of the chosen file.
        /// </summary>
        public string LicensePath
        {
            set
            {
                _licensePath = value;
            }
            get
            {
                return _licensePath;
            }
        }

        public RegistrayWindow()
        {
            InitializeComponent();
            LicensePath = "TELSAVEL.lic";
            // Markup bindings read these plain properties, which raise no change notification, so
            // assigning them after the view has read them does not update the display.
            this.DataContext = this;
            MessageBoxTitle = "激活系统";
            ImageSource = "pack://application:,,,/EngineBase;Component/Images/TELSAVEL.png";

            normalButtonStyle = this.FindResource("NormalButtonStyle") as Style;
            notNormalButtonStyle = this.FindResource("NotNormalButtonStyle") as Style;
            YesButton.ToolTip = "导入选中的许可文件以激活系统";
            NoButton.ToolTip  = "激活试用版系统";
            CancelButton.ToolTip = "取消激活，将进入预览版，部分功能将被禁用";
            // The hardware code from GetDriveSerialNum is shown so the user can send it to obtain
            // a license file.
            txbInfo.Text= "当前硬件号："+GetRegistUserCodeClass.GetDriveSerialNum() + "，请导入激活文件激活，若无激活文件请将硬件号发给开发人员获取激活文件.";
            Result = TELSAVELMessageBoxResult.None;
        }

        private void OnMouseLeftButtonDownAtTitle(object sender,MouseButtonEventArgs e)
        {
            // DragMove works only while the left mouse button is down, which this handler's event
            // guarantees.
            DragMove();
        }

        private void YesButton_Click(object sender, RoutedEventArgs e)
        {
            Result = TELSAVELMessageBoxResult.Yes;
            this.Close();
        }

        private void NoButton_Click(object sender, RoutedEventArgs e)
        {
            Result = TELSAVELMessageBoxResult.No;
            this.Close();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            Result = TELSAVELMessageBoxResult.Cancel;
            this.Close();
        }

        private void CloseWindowButton_Click(object sender, RoutedEventArgs e)
        {
            Result = TELSAVELMessageBoxResult.None;
            this.Close();
        }

        private void MinWindowButton_Click(object sender, RoutedEventArgs e)
        {
            this.WindowState = System.Windows.WindowState.Minimized;
        }

        private void Win_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.IsLoaded)
            {
                try
                {
                    // Gaussian blur with radius 6 on the window at index 0 of the application's
                    // window collection; any failure, such as an empty collection, is swallowed.
                    System.Windows.Media.Effects.BlurEffect oBlurEffect = new System.Windows.Media.Effects.BlurEffect();
                    oBlurEffect.Radius = 6.0;
                    oBlurEffect.KernelType = System.Windows.Media.Effects.KernelType.Gaussian;
                    System.Windows.Application.Current.Windows[0].Effect = oBlurEffect;
                }
                catch
                {
                }
            }
        }

        private void Win_Closed(object sender, EventArgs e)
        {
            try
            {
                // Removes the blur set on load; exceptions are swallowed here as well.
                System.Windows.Application.Current.Windows[0].Effect = null;
            }
            catch
            {
            }
        }

        private void btnBowser_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog openfile = new System.Windows.Forms.OpenFileDialog();
            openfile.Title = "导入注册文件";
            openfile.Filter = "注册文件(*.lic)|*.lic";
            openfile.FileName = "TELSAVEL.lic";
            openfile.Multiselect = false;
            // The chosen file is shown and loaded immediately; cancelling the dialog leaves
            // LicensePath and the loaded license unchanged.
            if (openfile.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                this.LicensePath = openfile.FileName;
                this.txbPath.Text = LicensePath;
                LoadRegistrayFile.LoadLicFile(LicensePath);
            }
        }

        public static TELSAVELMessageBoxResult Show()
        {
            RegistrayWindow window = null;
            // With a running Application, both construction and ShowDialog are marshalled to its
            // dispatcher; Invoke blocks until the dialog closes. Without one, both run on the
            // calling thread.
            if (System.Windows.Application.Current != null)
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => window=new RegistrayWindow()));
            else window =new RegistrayWindow();

            if (System.Windows.Application.Current != null)
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => window.ShowDialog()));
            else window.ShowDialog();

            // Whether the user is activated decides the outcome: with no current user, Cancel is
            // returned whichever button was pressed; otherwise the button result is returned,
            // which is None if the title-bar close button was used.
            if (EngineBase.Encryption.LoadRegistrayFile.CurrentUser == null)
                return TELSAVELMessageBoxResult.Cancel;
            else
                return window.Result;
        }

    }
}
