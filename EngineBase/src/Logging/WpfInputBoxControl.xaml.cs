/*
 * Presents an input prompt as plain properties that read and write the named XAML elements
 * directly: a title, an optional message line, an icon and the input text box. The message line
 * hides itself whenever it is empty. On load, the input box takes focus with its text selected, so
 * typing replaces the prefilled value.
 */
using System.Windows;
using EngineBase.Controls;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace EngineBase.Logging
{
    /// <summary>
    /// 这个控件是提供信息的输入显示的
    /// </summary>
    public partial class WpfInputBoxControl : UserControlEx
    {
        public WpfInputBoxControl()
        {
            InitializeComponent();
        }
        
        public string Title
        {
            get { return txbTitle.Text; }
            set { txbTitle.Text = value; }
        }        
         
        public string Message
        {
            get { return txbMess.Text; }
            // Visibility is decided from the text box after assignment, so both null and ""
            // collapse the message line, and any other text shows it again.
            set
            {
                txbMess.Text = value;
                if (string.IsNullOrEmpty(txbMess.Text))
                    txbMess.Visibility = Visibility.Collapsed;
                else
                    txbMess.Visibility = Visibility.Visible;
            }
        }
        
        public ImageSource  MessageIcon
        {
            get { return InputMessageIcon.Source; }
            set { InputMessageIcon.Source = value; }
        }
        
        public string Input
        {
            get { return txbMessage.Text; }
            set { txbMessage.Text = value; }
        }
        
        /// <summary>
        /// Double-clicking selects the whole input, matching the selection made on load.
        /// </summary>
        void txbMessage_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            ((TextBox)sender).Focus();
            ((TextBox)sender).SelectAll();
        }
        
        void UserControl_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            if (this.IsLoaded)
            {
                // This covers a Message that was never set, since the Message setter is the only
                // other place that collapses the line.
                if (string.IsNullOrEmpty(txbMess.Text))
                    txbMess.Visibility = Visibility.Collapsed;
                    
                txbMessage.Focus();
                txbMessage.SelectAll();

                // Forces a layout pass so a collapse made just above takes effect immediately.
                this.UpdateLayout();
            }
        }
    }
}
