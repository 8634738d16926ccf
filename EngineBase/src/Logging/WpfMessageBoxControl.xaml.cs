/*
 * Shows a title, an icon and a scrollable message in a WPF user control. The message is mirrored
 * into a tooltip whose text wraps, so long messages can be read on hover.
 */
using ICSharpCode.Core;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using EngineBase.Controls;
using System.Windows.Threading;

namespace EngineBase.Logging
{
    /// <summary>
    /// WpfMessageBoxControl.xaml 的交互逻辑
    /// </summary>
    public partial class WpfMessageBoxControl : UserControlEx
    {
        public WpfMessageBoxControl()
        {
            InitializeComponent();
        }

        public WpfMessageBoxControl(string Message, string Title)
            : this()
        {
            this.txbTitle.Text = Title;
            this.txbMessage.Text = Message;
            // The tooltip is a separate wrapping TextBlock holding the same text as the message
            // block.
            StackPanel sp = new StackPanel();
            TextBlock tx = new TextBlock() { Text = Message, TextWrapping = TextWrapping.Wrap };
            sp.Children.Add(tx);
            this.txbMessage.ToolTip = sp;
        }

        public string Title
        {
            get { return txbTitle.Text; }
            set { txbTitle.Text = value; }
        }

        public ImageSource MessageIcon
        {
            get { return MessageBoxIcon.Source; }
            set { MessageBoxIcon.Source = value; }
        }

        public string Message
        {
            get { return txbMessage.Text; }
            set
            {
                txbMessage.Text = value;
                StackPanel sp = new StackPanel();
                // Message reads back through the getter here, so it already holds the value
                // assigned just above.
                TextBlock tx = new TextBlock() { Text = Message, TextWrapping = TextWrapping.Wrap };
                sp.Children.Add(tx);
                this.txbMessage.ToolTip = sp;
                // Forces a layout pass so sizes reflect the new text immediately.
                UpdateLayout();
            }
        }

        public ScrollViewer ScrollMessageViewer
        {
            get { return scvMessage; }
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
