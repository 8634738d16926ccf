/*
 * Shows a modal about box: an About control, given a fixed update date string, is hosted in a 420
 * by 400 DialogWpf whose buttons are collapsed.
 */
using ICSharpCode.Core;
using EngineBase.Util;
using RasterTransAddin.View;

namespace RasterTransAddin
{
    public class AboutMe : AbstractCommand
    {
        public override void Run()
        {
            DialogWpf diag = new DialogWpf();
            diag.Title = "关于";
            diag.Width = 420;
            diag.Height = 400;
            About about = new About();
            about.SetUpdateDate("2016年9月1日");
            diag.AddElementToHost(about, true);
            diag.SetButtonVisibly(System.Windows.Visibility.Collapsed);
            diag.ShowDialog();
        }
    }
}
