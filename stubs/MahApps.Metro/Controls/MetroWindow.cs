// Stand-in for MahApps.Metro.Controls.MetroWindow: the Metro styled window, here a plain Window.
using System.Windows;

namespace MahApps.Metro.Controls
{
    public class MetroWindow : Window
    {
    }
}
