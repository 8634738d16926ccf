using System.Windows.Controls;

namespace EngineBase.Controls
{
    /// <summary>
    /// Base of the program's user controls.
    /// </summary>
    public class UserControlEx : UserControl
    {
    }
}
