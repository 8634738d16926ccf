/*
 * View model for a panel that picks a project folder of .db files, lists it, and copies the
 * checked entries into the central SQLite database given by DbPath.Config. Control flows through
 * the commands in order. Browsing validates the folder against the central table names and sets
 * ImportDataPath, which enables the add button. Adding reads a project name from BaseInfo.db and
 * appends an ImportData entry. Submitting transfers each checked entry's .db files with
 * Db2DbPlotsTrans and records a CentralData row. IsEnable is recomputed as a side effect of
 * reading ImportDataCollect, which is why the selection-changed command reassigns that property.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;

using EngineBase;
using ICSharpCode.Widgets;
using EngineEntity;
using System.Windows.Input;

using EngineBase.Services;
using System.Windows.Forms;
using SourceDataStruct;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DbPath = EngineBase.Services.DbPath;

namespace RasterTransAddin.View
{
    public class SubmitToCenterDbModelView : INotifyPropertyChanged
    {
        public SubmitToCenterDbModelView() { }
        public static SubmitToCenterDbModelView Instance;
        /// <summary>
        /// Returns the shared instance, creating it on the first call. The public constructor still
        /// allows separate instances that are not stored here.
        /// </summary>
        public static SubmitToCenterDbModelView CreateInstance()
        {
            if (Instance == null)
                Instance = new SubmitToCenterDbModelView();
            return Instance;
        }

        /// <summary>
        /// Raises the event only when a handler is attached, so changes made before binding are
        /// silent.
        /// </summary>
        protected virtual void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        public event PropertyChangedEventHandler PropertyChanged;

        private string _ImportDataPath;  //需要提交到中心数据库的路径 
        public string ImportDataPath
        {
            get { return _ImportDataPath; }
            set
            {
                _ImportDataPath = value;
                // Only an exact empty string disables the add button. Null or any other text,
                // including a path not yet validated, enables it.
                if (_ImportDataPath == "")
                    AddtionIsEnable = false;
                else AddtionIsEnable = true;

                RaisePropertyChanged("ImportDataPath");
            }
        }

        private bool _AddtionIsEnable;  //添加按钮是否可操作属性
        public bool AddtionIsEnable
        {
            get { return _AddtionIsEnable; }
            set
            {
                _AddtionIsEnable = value;
                RaisePropertyChanged("AddtionIsEnable");
            }
        }

        private bool _IsEnable;  //提交按钮是否可操作属性
        public bool IsEnable
        {
            get { return _IsEnable; }
            set
            {
                _IsEnable = value;
                RaisePropertyChanged("IsEnable");
            }
        }

        private CurrentCenterCollection _CurrentCenterDbData = new CurrentCenterCollection();
        public CurrentCenterCollection CurrentCenterDbData
        {
            get{return _CurrentCenterDbData; }
            set
            {
                _CurrentCenterDbData = value;
                RaisePropertyChanged("CurrentCenterDbData");
            }
        }

        private ImportDataCollection _ImportDataCollect = new ImportDataCollection();
        public ImportDataCollection ImportDataCollect
        {
            // Every read counts the checked entries and sets IsEnable, so each binding read
            // refreshes the submit button. For example, three entries with one checked give a
            // count of 1, so IsEnable is true.
            get
            {
                int count = _ImportDataCollect.Where(a => a.IsChecked == true).Count();
                if (count > 0) IsEnable = true;
                else IsEnable = false;
                return _ImportDataCollect;
            }
            set
            {
                _ImportDataCollect = value;
                RaisePropertyChanged("ImportDataCollect");
            }
        }

          
        //////  listBoxPolt的SelectionChanged事件的Command
        private RelayCommand _m_listBoxPolt_SelectionChanged = null;
        public ICommand m_listBoxPolt_SelectionChanged
        {
            get
            {
                if (_m_listBoxPolt_SelectionChanged == null)
                    _m_listBoxPolt_SelectionChanged = new RelayCommand(
                        () => SelectedChangesMethod(),
                        () => { return true; });

                return _m_listBoxPolt_SelectionChanged;
            }
        }
        /// <summary>
        /// Assigning the property to itself raises ImportDataCollect's change notification. The
        /// binding then re-reads the getter, which recomputes IsEnable from the current IsChecked
        /// values.
        /// </summary>
        public void SelectedChangesMethod()
        {
            ImportDataCollect = ImportDataCollect;
        }

        //////  浏览的Command
        private RelayCommand _SelectedCommand = null;
        public ICommand SelectedCommand
        {
            get
            {
                if (_SelectedCommand == null)
                    _SelectedCommand = new RelayCommand(
                        () => OpenAndConvertMethod(),
                        () => { return true; });

                return _SelectedCommand;
            }
        }
        /// <summary>
        /// The central table names are loaded before the dialog opens, because CheckData compares
        /// the chosen folder's file names against them.
        /// </summary>
        public void OpenAndConvertMethod()
        {
            Database _CenterDb = DbPath.Config.Database;
            List<string> tablenameList = new List<string>();
            tablenameList = GetAllTableNameInDB(_CenterDb);

            FolderBrowserDialog dlg = new FolderBrowserDialog();
            dlg.Description = "请选择要提交的项目文件夹";
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                bool flag=CheckData(dlg.SelectedPath,tablenameList);
                if (flag)
                {
                    ImportDataPath = dlg.SelectedPath;                    
                }
                else
                {
                    MessageBox.Show("所选路径下没有符合条件的数据！", "数据查找失败", MessageBoxButtons.OK);
                    // A rejected folder reopens the dialog through a recursive call. This repeats
                    // until the user picks a folder that passes CheckData or cancels.
                    OpenAndConvertMethod();
                    return;
                }
            }
            else
            {
                return;
            }
            
        }

        //////  添加信息的Command
        private RelayCommand _AddtionalCommand = null;
        public ICommand AddtionalCommand
        {
            get
            {
                if (_AddtionalCommand == null)
                    _AddtionalCommand = new RelayCommand(
                        () => AddtionalInfoToImportDataMethod(),
                        () => { return true; });

                return _AddtionalCommand;
            }
        }
        /// <summary>
        /// Builds an entry whose DisplayItemName is the folder path and whose DbFullPath is the
        /// project name read from BaseInfo.db in that folder. Submission later uses DisplayItemName
        /// as the folder to scan.
        /// </summary>
        public void AddtionalInfoToImportDataMethod()
        {
            ImportData _ImportData = new ImportData();
            _ImportData.DisplayItemName = ImportDataPath;
            _ImportData.IsChecked = false;
            string _file = ImportDataPath;

            Database _database1 = SamplePlotsHandle.CreateDbIfGetNull(_file + "//BaseInfo.db");
            using (IDbCommand command = _database1.Connection.CreateCommand())
            {
                string sql1 = "select 项目名称 from DefTabTELSAVEL";
                command.CommandText = sql1;
                using (IDataReader reader = command.ExecuteReader())
                {
                    // Only the first row is used. If DefTabTELSAVEL is empty, DbFullPath stays unset.
                    while (reader.Read())
                    {
                        _ImportData.DbFullPath = reader.GetString(0);
                        break;
                    }
                }
            }
            // Duplicates are detected by project name, not by folder. A second folder whose
            // BaseInfo.db gives the same name is silently not added.
            int nCount = ImportDataCollect.Where(a => a.DbFullPath == _ImportData.DbFullPath).Count();
            if (nCount == 0)
            {
                ImportDataCollect.Add(_ImportData);
            }
        }  

        //////  全选Command
        private RelayCommand _SelectedAllCommand = null;
        public ICommand SelectedAllCommand
        {
            get
            {
                if (_SelectedAllCommand == null)
                    _SelectedAllCommand = new RelayCommand(
                        () => SelectedAllCommandMethod(),
                        () => { return true; });

                return _SelectedAllCommand;
            }
        }
        public void SelectedAllCommandMethod()
        {
            // Marks every listed entry as checked; entries are never unchecked here.
            foreach (ImportData _importData in ImportDataCollect)
            {
                _importData.IsChecked = true;
            }
        } 
 
        //////  提交的Command
        private RelayCommand _SubMitToCentralCommand = null;
        public ICommand SubMitToCentralCommand
        {
            get
            {
                if (_SubMitToCentralCommand == null)
                    _SubMitToCentralCommand = new RelayCommand(
                        () => SubMitToCentralMethod(),
                        () => { return true; });

                return _SubMitToCentralCommand;
            }
        }
        /// <summary>
        /// Handles each checked entry in turn. Every top-level .db file in its folder is
        /// transferred into the central connection, using the file name without extension as the
        /// table name and the same select statement each time. After that, one CentralData row is
        /// appended and a message box is shown for that entry.
        /// </summary>
        public void SubMitToCentralMethod()
        {
            List<ImportData> _importDataCollection =ImportDataCollect.Where(a => a.IsChecked == true).ToList();           
            foreach (ImportData _importData in _importDataCollection)
            {
                string dbPath = _importData.DisplayItemName;  //从选择的集合里获取要提交的数据库库
                IEnumerable<string> search_result = Directory.EnumerateFiles(dbPath, "*.db", SearchOption.TopDirectoryOnly);
                StringBuilder strbuilder = new StringBuilder();
                strbuilder.Append("select * from DefTabTELSAVEL");

                // The count is taken before the transfers and used to number the new row. For
                // example, with 3 rows already listed, the new project gets NumProject 4.
                int nBeginNumber = CurrentCenterDbData.Count;
                foreach (string path in search_result)
                {
                    //处理数据，导数据库
                    string tableName = Path.GetFileNameWithoutExtension(path);
                    Database _datbase=SamplePlotsHandle.CreateDbIfGetNull(path);
                    Db2DbPlotsTrans trans = new Db2DbPlotsTrans(_datbase.Connection,DbPath.Config.Database.Connection);
                    trans.Trans(strbuilder,tableName);
                }

                CentralData _CentralData = new CentralData();
                _CentralData.NumProject = nBeginNumber+1;
                _CentralData.ProjectName = _importData.DbFullPath;
                CurrentCenterDbData.Add(_CentralData);

                System.Windows.Forms.MessageBox.Show("导入"+_importData.DisplayItemName+"的数据成功！", "提示", MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Returns true only when the folder holds at least one top-level .db file and every such
        /// file name, without extension, is a central table name. For example, with tables {a, b,
        /// c}, a folder holding a.db and b.db passes, a folder with x.db fails, and a folder with
        /// no .db files fails. The Contains match is case-sensitive.
        /// </summary>
        private bool CheckData(string dbPath, List<string> tablenemList)
        {
            IEnumerable<string> search_result = Directory.EnumerateFiles(dbPath, "*.db", SearchOption.TopDirectoryOnly);
            int nCount = 0;
            foreach (string path in search_result)
            {
                string tableName = Path.GetFileNameWithoutExtension(path);
                if (!tablenemList.Contains(tableName)) 
                    return false;
                nCount++;
            }
            if (nCount == 0) 
                return false;
            else return true;
        }

        /// <summary>
        /// Lists the names of all tables in the SQLite database by reading sqlite_master rows of
        /// type 'table', sorted by name. Only the first column is read.
        /// </summary>
        private List<string> GetAllTableNameInDB(Database _database)
        {
            List<string> list =new List<string>();
            using (IDbCommand command = _database.Connection.CreateCommand())
            {
                string sql1 = "select name,sql from sqlite_master where type='table' order by name;";
                command.CommandText = sql1;
                using (IDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        string name = reader.GetString(0);
                        list.Add(name);
                    }
                }
            }
            return list;
        }
    }
    

    /// <summary>
    /// One row of the central-database list: a sequence number and a project name. Each setter
    /// raises a change notification so a bound row updates in place.
    /// </summary>
    public class CentralData : INotifyPropertyChanged
    {
        protected virtual void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        public event PropertyChangedEventHandler PropertyChanged;

        private int _NumProject = 0;
        public int NumProject
        {
            get { return _NumProject; }
            set
            {
                _NumProject = value;
                RaisePropertyChanged("NumProject");
            }
        }

        private string _ProjectName;
        public string ProjectName
        {
            get { return _ProjectName; }
            set
            {
                _ProjectName = value;
                RaisePropertyChanged("ProjectName");
            }
        }
    }
    /// <summary>
    /// Being observable, Add calls made during submission show up immediately in bound list
    /// controls.
    /// </summary>
    public class CurrentCenterCollection : ObservableCollection<CentralData> { }
}
