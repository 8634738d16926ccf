/*
 * Declares a menu command whose Run body is empty, so invoking it does nothing.
 */
using System.Windows.Forms;
using ICSharpCode.Core;
using EngineBase.Services;
using EngineBase;
using EngineBase.GUI;

namespace EngineBase.Commands
{
    public class AboutSharpDevelop : AbstractMenuCommand
    {
        public override void Run()
        {
        }
    }
}
