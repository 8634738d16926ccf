/*
 * Code-behind for a WPF progress window that exposes its name and description labels as read-write
 * properties, plus write-only visibility switches for each label. Every setter writes the label
 * and then calls UpdateLayout, which forces a layout pass so the new text is measured and arranged
 * at once rather than on a later dispatcher cycle.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
namespace EngineBase.Services.ProgressUI
{
    /// <summary>
    /// Interaction logic for ProgressWpfWin.xaml
    /// </summary>
    public partial class ProgressWpfWin : Window
    {
        
        public ProgressWpfWin()
        {
            InitializeComponent();
        }

        public ProgressWpfWin(string progressName, string progressDescription)
            : this()
        {
            this.ProgressName = progressName;
            this.ProgressDescription = progressDescription;
        }


        /// <summary>
        /// 获取或设置进度名称。
        /// </summary>
        public string ProgressName
        {
            get
            {
                // Returns the label Content as text, so Content must already hold a value.
                return lblProgressName.Content.ToString();
            }
            set
            {
                this.lblProgressName.Content = value;
                this.UpdateLayout();
            }
        }

        /// <summary>
        /// Write-only: lets callers hide or show the name label without changing its text.
        /// </summary>
        public System.Windows.Visibility ProgressNameVisibility
        {
            set
            {
                this.lblProgressName.Visibility = value;
                this.UpdateLayout();

            }
        }

        /// <summary>
        /// 获取或设置进度描述。
        /// </summary>
        public string ProgressDescription
        {
            get
            {
                return this.lblProgressDesciption.Content.ToString();
            }
            set
            {
                this.lblProgressDesciption.Content = value;
                this.UpdateLayout();
            }

        }
        /// <summary>
        /// Write-only counterpart for the description label.
        /// </summary>
        public System.Windows.Visibility ProgressDescriptionVisibility
        {
            set
            {
                this.lblProgressDesciption.Visibility = value;
                this.UpdateLayout();

            }
        }

    }
}
