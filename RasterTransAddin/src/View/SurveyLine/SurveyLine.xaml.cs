/*
 * Code-behind for the survey-line control, which only loads its XAML. SurveyLineDocView assigns
 * the shared SurveyLineViewModel as its DataContext, and both selection handlers have empty
 * bodies.
 */
using System.Windows.Controls;

namespace RasterTransAddin.View.SurveyLine
{
    /// <summary>
    /// SurveyLine.xaml 的交互逻辑
    /// </summary>
    public partial class SurveyLine : UserControl
    {
        public SurveyLine()
        {
            InitializeComponent();
        }

        private void m_listBoxPolt_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void m_listBoxVector_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }
    }
}
