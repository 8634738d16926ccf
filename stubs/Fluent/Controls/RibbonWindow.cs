// Stand-in for Fluent.RibbonWindow: the window that hosts a ribbon, here a plain Window.
using System.Windows;

namespace Fluent
{
    public class RibbonWindow : Window
    {
        /// <summary>Whether the window draws its own frame instead of using the desktop composition (DWM).</summary>
        public bool DontUseDwm { get; set; }
    }
}
