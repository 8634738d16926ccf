using System;
using System.Windows.Forms;
using ICSharpCode.Core;
using EngineBase.Services;
using EngineBase;

namespace EngineBase.Commands
{
    /// <summary>
    /// This class provides a command which the starts the browser.
    /// First commandline parameter is the page to start.
    /// </summary>
    public class LinkCommand : AbstractCommand
    {
        string site;

        public LinkCommand(string site)
        {
            this.site = site;
        }

        public override void Run()
        {
            if (site.StartsWith("home://"))
            {
                string fileName = System.IO.Path.Combine(FileUtility.ApplicationRootPath, site.Substring(7).Replace('/', System.IO.Path.DirectorySeparatorChar));
                try
                {
                    // Opens the file with its associated program. Any failure is shown to the user
                    // instead of propagating.
                    System.Diagnostics.Process.Start(fileName);
                }
                catch (Exception)
                {
                    WpfMessageService.SafeThreadShowError("Can't execute/view " + fileName + "\n Please check that the file exists and that you can open this file.", "错误", null);
                }
            }
            else
            {
            }
        }
    }
}
