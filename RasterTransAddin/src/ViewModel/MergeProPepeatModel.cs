/*
 * Defines the row items for a list of repeated project records. Each MergeProPepeatModel holds a
 * table name, number, disaster name, source database and a check state, and every setter raises a
 * change through ViewModelBase. MergeProPepeatModelCollection is an observable list of these items
 * that a view can bind to.
 */
using System.Collections.ObjectModel;
using System.Windows;
using ICSharpCode.Widgets;
using EngineEntity;
using EngineBase.ViewModel;



namespace RasterTransAddin.ViewModel
{
    public class MergeProPepeatModelCollection : ObservableCollection<MergeProPepeatModel>
    {

    }
    public class MergeProPepeatModel : ViewModelBase
    {
        #region  绑定的属性
        private string _TableName;
        /// <summary>
        /// 所属表名
        /// </summary>
        public string TableName
        {
            get { return _TableName; }
            set
            {
                _TableName = value;
                // Like every setter here, this raises the event even when the value is unchanged.
                RaisePropertyChanged("TableName");
            }
        }
        private string _Number;
        /// <summary>
        ///  编号
        /// </summary>
        public string Number
        {
            get { return _Number; }
            set
            {
                _Number = value;
                RaisePropertyChanged("Number");
            }
        }
        private string _DisasterName;
        /// <summary>
        /// 灾情名字
        /// </summary>
        public string DisasterName
        {
            get { return _DisasterName; }
            set
            {
                _DisasterName = value;
                RaisePropertyChanged("DisasterName");
            }
        }
        private string _Source;
        /// <summary>
        /// 来源数据库
        /// </summary>
        public string Source
        {
            get { return _Source; }
            set
            {
                _Source = value;
                RaisePropertyChanged("Source");
            }
        }
        private bool _IsChecked;
        /// <summary>
        /// 是否选中
        /// </summary>
        public bool IsChecked
        {
            get { return _IsChecked; }
            set
            {
                // RepeatViewModel reads IsChecked on each item to decide whether its confirm
                // command may run.
                _IsChecked = value;
                RaisePropertyChanged("IsChecked");
            }
        }
        /// <summary>
        /// Joins Number and DisasterName with no separator, so "01" and "Flood" give "01Flood". It
        /// raises no change event of its own, so a binding to Group is not told when either part
        /// changes.
        /// </summary>
        public string Group => Number + DisasterName;
        #endregion
    }
}
