/*
 * Code-behind for a control whose DataContext is the shared SubmitToCenterDbModelView.Instance. On
 * each list selection change it reassigns the list's ItemsSource to its current value.
 */
using System.Windows.Controls;


namespace RasterTransAddin.View.SubmitToCenterDb
{
    /// <summary>
    /// SubmitToCenterDbView.xaml 的交互逻辑
    /// </summary>
    public partial class SubmitToCenterDbView : UserControl
    {
        public SubmitToCenterDbView()
        {
            InitializeComponent();
            this.DataContext = SubmitToCenterDbModelView.Instance;
        }

        private void m_listBoxPolt_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            m_listBoxPolt.ItemsSource = m_listBoxPolt.ItemsSource; 
        }
    }
}
