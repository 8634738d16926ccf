/*
 * Lets the user pick one .tif file and reads its coordinate system through
 * TransHelper.GetRasterCoor. It builds a target coordinate description from that result and hands
 * both to TransHelper.CurRaster, with the desktop as the output folder.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Management; 
using MahApps.Metro.Controls;
using MahApps.Metro;

namespace RasterTransAddin
{
    /// <summary>
    /// RasterTransFormatWin.xaml 的交互逻辑
    /// </summary>
    public partial class RasterTransFormatWin : MetroWindow
    {
        public RasterTransFormatWin()
        {
            InitializeComponent();
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            string outPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            OpenFileDialog fileDialog = new OpenFileDialog();
            // Only a single *.tif file can be chosen, and cancelling the dialog skips all of the
            // work below.
            fileDialog.Multiselect = false;
            fileDialog.Title = "请选择文件夹";
            fileDialog.Filter = "Tif文件(*.tif)|*.tif" ;
            if (fileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                //获取URL地址
                string strName = fileDialog.FileName;
                //获取源影像坐标和大地基准
                CoorSystemsEX1 sCoorEX1 = TransHelper.GetRasterCoor(strName);
                // The target copies the datum and coordinate system from the source. The center
                // longitude is cut to an int, so 114.7 becomes 114, and the Y offset is narrowed
                // to float.
                CoorSystemsEX sCoorEX = default(CoorSystemsEX);
                sCoorEX.Datum = sCoorEX1.Datum;
                sCoorEX.nCoorSys = sCoorEX1.nCoorSys;
                sCoorEX.nCenterLongitude = (int)sCoorEX1.fCenterLongitude;
                sCoorEX.fYOffSet = (float)sCoorEX1.fYOffSet;

                bool bReault = TransHelper.CurRaster(strName, sCoorEX1, sCoorEX, 220, 220, outPath);
            }
        }
    }
}
