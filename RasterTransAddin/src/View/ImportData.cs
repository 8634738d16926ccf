/*
 * Item model for the data lists in the conversion views. Each entry carries a check flag that
 * chooses what gets converted, a selection flag, a display name, source and target paths, a
 * new-addition flag and a target type string. Every setter stores the value and raises
 * PropertyChanged with the property's name so WPF bindings refresh. ImportDataCollection is an
 * ObservableCollection of these items, so adding or removing entries also updates bound lists.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace RasterTransAddin.View
{
    /// <summary>
    /// 专题数据展示的数据格式
    /// </summary>
    public class ImportData : INotifyPropertyChanged
    {

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises only when a handler is attached. Every setter below calls it without comparing
        /// old and new values, so assigning an unchanged value still notifies bound views.
        /// </summary>
        protected virtual void RaisePropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #region 属性

        private bool _IsChecked = false;
        public bool IsChecked
        {
            get { return _IsChecked; }
            set
            {
                _IsChecked = value;
                RaisePropertyChanged("IsChecked");
            }
        }


        private bool _IsSelected = false;
        public bool IsSelected
        {
            get { return _IsSelected; }
            set
            {
                _IsSelected = value;
                RaisePropertyChanged("IsSelected");
            }
        }

        /// <summary>
        /// In SurveyLineViewModel this holds the full source file path, which serves both as the
        /// duplicate-check key and as the conversion input.
        /// </summary>
        private string _DisplayItemName;
        public string DisplayItemName
        {
            get { return _DisplayItemName; }
            set
            {
                _DisplayItemName = value;
                RaisePropertyChanged("DisplayItemName");
            }
        }

        /// <summary>
        /// Target output path. SurveyLineViewModel asks the user before converting when a file
        /// already exists here.
        /// </summary>
        private string _DbFullPath;
        public string DbFullPath
        {
            get { return _DbFullPath; }
            set
            {
                _DbFullPath = value;
                RaisePropertyChanged("DbFullPath");
            }
        }

        private string _SourcePath = "";
        public string SourcePath
        {
            get { return _SourcePath; }
            set
            {
                _SourcePath = value;
                RaisePropertyChanged("SourcePath");
            }
        }

        private bool _IsNewAddition = false;
        public bool IsNewAddition
        {
            get { return _IsNewAddition; }
            set
            {
                _IsNewAddition = value;
                RaisePropertyChanged("IsNewAddition");
            }
        }

        private string _BelongToType = "";
        /// <summary>
        /// 选择目标数据源
        /// </summary>
        public string BelongToType
        {
            get { return _BelongToType; }
            set
            {
                _BelongToType = value;
                RaisePropertyChanged("BelongToType");
            }
        }

        #endregion

    }

    /// <summary>
    /// 主侧图框列表
    /// </summary>
    public class ImportDataCollection : ObservableCollection<ImportData>
    {

    }
}
