/*
 * Holds one sample plot for tree views and lists: its plot number, its group name, and the paths
 * of its SQLite database and backup database. Only IsChecked raises change notifications, so the
 * other properties do not update bound views after they are set. SamplePlotCollection is the
 * observable list that SamplePlotsHandle fills.
 */
using System.Runtime.CompilerServices;
using EngineBase.Services;
using EngineBase.Util;
using System.Collections.ObjectModel;
using System.Text;

namespace EngineBase.Model
{
    public class SamplePlotClass : NotificationObject
    {
        public SamplePlotClass(string plotNumName)
        {
            this.PlotNum = plotNumName;
        }

        /// <summary>
        /// Derives both paths from the plot number, for example plot "12" under root R gives
        /// R\12\12.db and R\12\12_back.db.
        /// </summary>
        public SamplePlotClass(string plotNumName, string dbRootDirectory):this(plotNumName)
        {
            DbFullPath = SamplePlotsHandle.GetDbFullPathByPlotNum(plotNumName, dbRootDirectory);
            DbBackFullPath = SamplePlotsHandle.GetDbFullPathByPlotNum(plotNumName, dbRootDirectory, SamplePlotsHandle._dbBackExt);
        }

        string _plotNum;
        public string PlotNum
        {
            get { return _plotNum; }
            // The plot number is fixed at construction because the setter is private.
            private set { _plotNum = value; }
        }

        string _dbFullPath;
        public string DbFullPath
        {
            get
            {
                return _dbFullPath;
            }
            set
            {
                _dbFullPath = value;
            }
        }

        string _dbBackPath;
        public string DbBackFullPath
        {
            get
            {
                return _dbBackPath;
            }
            set
            {
                _dbBackPath = value;
            }
        }

        string _groupName;
        public string GroupName
        {
            get { return _groupName; }
            set { _groupName = value; }
        }

        /// <summary>
        /// Builds a label from SamplePlotsHandle._plotNumField, a space and the plot number.
        /// </summary>
        public string DisplayItemName
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(SamplePlotsHandle._plotNumField);
                sb.Append(" ");
                sb.Append(this.PlotNum);
                return sb.ToString();
            }
        }

        bool? _isChecked;
        /// <summary>
        /// Treeview 必备属性
        /// </summary>
        public bool? IsChecked
        {
            get { return _isChecked; }
            set
            {
                _isChecked = value;
                this.RaisePropertyChanged("IsChecked");
            }
        }

        /// <summary>
        /// Appends a fixed suffix to the plot number, and ToString returns this text, so controls
        /// that show the object directly display it.
        /// </summary>
        public string ToStr
        {
            get
            {
                return this.PlotNum + " " + "号样地";
            }
        }

        public override string ToString()
        {
            return ToStr;
        }

    }

    /// <summary>
    /// Raises collection change notifications, so bound views update as plots are added.
    /// </summary>
    public class SamplePlotCollection : ObservableCollection<SamplePlotClass>
    {
        public SamplePlotCollection() : base() { }
    }
}
