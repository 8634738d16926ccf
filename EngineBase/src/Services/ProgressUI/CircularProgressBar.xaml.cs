/*
 * Code-behind for a circular progress control; its static constructor lowers the default frame
 * rate of every WPF Timeline in the process to 20.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace EngineBase.Services.ProgressUI
{
    public partial class CircularProgressBar : UserControl
    {
        static CircularProgressBar()
        {
            Timeline.DesiredFrameRateProperty.OverrideMetadata(typeof(Timeline), new FrameworkPropertyMetadata { DefaultValue = 20 });
        }

        public CircularProgressBar()
        {
            InitializeComponent();
        }
    }
}
