/*
 * A window that lists the supported tablets by binding its list view to the shared
 * PadSurpportHelper.Helper.Pads collection, and closes when its close button is clicked.
 */
using System.Windows;

namespace AndroidAssistant.View
{
    /// <summary>
    /// Lists the supported tablets (PadSurpportHelper).
    /// </summary>
    public partial class SurpportPadWin : Window
    {
        public SurpportPadWin()
        {
            InitializeComponent();
            lsvPads.ItemsSource = PadSurpportHelper.Helper.Pads;
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
