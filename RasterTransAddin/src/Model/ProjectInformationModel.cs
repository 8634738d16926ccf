/*
 * Describes a project list entry: the BaseInfoModel fields plus the saved path, a source flag and
 * a checked state, with read-only text for display. ProjectPath and IsChecked notify through the
 * inherited RaisePropertyChanged, while Flag and the computed strings raise nothing, so views show
 * them as last read.
 */
using EngineBase.Services.IO;
using EngineEntity.Model;

namespace RasterTransAddin.Model
{
    public class ProjectInformationModel : BaseInfoModel
    {
        private string _ProjectPath = "";
        public string ProjectPath
        {
            get
            {
                return this._ProjectPath;
            }
            set
            {
                this._ProjectPath = value;
                RaisePropertyChanged("ProjectPath");
            }
        }

        private int flag = 0;
        /// <summary>
        /// 工程来源标识
        /// 1--从模板服务器下载
        /// 2--由移动端拷贝而来
        /// </summary>
        public int Flag { get { return flag; } set { flag = value; } }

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

        public string DisplayInfo
        {
            get
            {
                string info = string.Format("图幅名称:{0}  项目名称:{1}", this.MapSheetName, this.ProjectName);
                return info;
            }
        }

        public string DisplayInfo2
        {
            get
            {
                if (string.IsNullOrEmpty(_ProjectPath))
                    return string.Format("图幅名称:{0}  项目名称:{1}", this.MapSheetName, this.ProjectName);
                // With a path set, the file name without its extension is shown as the saved sheet
                // name next to MapSheetName. For example, C:\data\H49.db gives H49.
                return string.Format("保存图幅名称:{0} 实际图幅名称:{1}  项目名称:{2}", System.IO.Path.GetFileNameWithoutExtension(_ProjectPath), this.MapSheetName, this.ProjectName);
            }
        }

        public string TipInfo
        {
            get
            {
                // Tooltip text falls back to ProjectName when no path is set and otherwise shows
                // the full path.
                if (string.IsNullOrEmpty(_ProjectPath))
                    return this.ProjectName;
                return this._ProjectPath;
            }
        }
    }
}
