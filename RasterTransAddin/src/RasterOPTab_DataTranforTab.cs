/*
 * Run is empty, so invoking this command has no effect.
 */
using ICSharpCode.Core;
using EngineBase.GUI;
using RasterTransAddin.View;
using System.Windows;

namespace RasterTransAddin
{
    public class RasterOPTab_DataTranforTab : AbstractCommand
    {
        public override void Run()
        {
         }

    }
}
