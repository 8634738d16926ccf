/*
 * Run is empty, so this command does nothing.
 */
using ICSharpCode.Core;

namespace RasterTransAddin
{
    public class RasterOPTab_ExportData : AbstractCommand
    {
        public override void Run()
        {
         }

    }
}
