/*
 * Each time the command runs, it shows the shared AndroidFilesBrowserWin instance without
 * blocking.
 */
using System.Security.Cryptography;
using System.Windows;
using AndroidAssistant.View;

namespace RasterTransAddin
{
    public class AndroidFilesManagerCmd : ICSharpCode.Core.AbstractCommand
    {
        public override void Run()
        {
            AndroidFilesBrowserWin.Instance.Show();
        }
    }
}
