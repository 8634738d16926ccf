/*
 * Window that lists every entry under the configured base project folder. On a double click it
 * stores the chosen full path as the current project path and closes. The constructor fills
 * projectPath before Window_Loaded_1 binds it as the list's items.
 */
using System;
using System.Collections.Generic;
using System.IO;
using EngineBase.Services;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace RasterTransAddin.View
{
    /// <summary>
    /// Interaction logic for ChooseFile.xaml
    /// </summary>
    public partial class ChooseFile : Window
    {     
        //项目列表
        public List<string> projectPath = new List<string>();

        public ChooseFile()
        {
            InitializeComponent();
            // The appended backslash makes the path point at the folder itself. GetFileSystemInfos
            // then returns both files and subfolders, so loose files appear in the list as well.
            FileSystemInfo fileName = new DirectoryInfo(EngineBase.Services.DbPath.Config.BaseProjectPath + "\\");
            DirectoryInfo dirName = fileName as DirectoryInfo;
            FileSystemInfo[] files = dirName.GetFileSystemInfos();
            foreach(FileSystemInfo eachfile in files)
            {
                projectPath.Add(eachfile.FullName);
            }
        }
        //双击切换直接保存药切换到的新的项目
        private void ListView_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            //双击后直接打开项目的文件
            var selectItem = sender as ListView;
            if (selectItem.Equals(null))
                return;
            if (selectItem.SelectedItem == null)
                return;
            // Each item is a full path string added in the constructor, so ToString yields the
            // path unchanged.
            EngineBase.Services.DbPath.Config.ProjectPath = selectItem.SelectedItem.ToString();
            this.Close();
        }

        private void Window_Loaded_1(object sender, RoutedEventArgs e)
        {
            listview.ItemsSource = projectPath;
        }


    }
}
