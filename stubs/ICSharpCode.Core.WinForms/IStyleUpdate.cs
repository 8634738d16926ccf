// Stand-in for ICSharpCode.Core.WinForms.IStyleUpdate: marks a window whose style follows the
// program's theme. FloatTooBar2 implements it; no caller calls a member through it.
namespace ICSharpCode.Core.WinForms
{
    /// <summary>
    /// A window whose style follows the program's theme.
    /// </summary>
    public interface IStyleUpdate
    {
    }
}
