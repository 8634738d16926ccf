/*
 * Run is empty, so invoking this command does nothing.
 */
using ICSharpCode.Core;
using AndroidAssistant.View;
using EngineBase.Util;
using System.Windows;

namespace RasterTransAddin
{
    public class RasterOPTab_CopyToAndrCatalog : AbstractCommand
    {
        public override void Run()
        {
        }
    }
}
