/*
 * Shows the update log window modally; any exception from creating or showing it is swallowed, so
 * the command fails silently.
 */
using ICSharpCode.Core;
using EngineBase.Logging.Controls;

namespace RasterTransAddin
{
    public class UpdatelogCommand : AbstractCommand
    {
        public override void Run()
        {
            try
            {
                UpdateLogsWin updateWin = new UpdateLogsWin();
                updateWin.ShowDialog();
            }
            catch
            {

            }
        }

    }
}
