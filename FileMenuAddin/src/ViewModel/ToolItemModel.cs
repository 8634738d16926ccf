/*
 * Describes one tool button by its caption, its command-node path, its selection state, its icon
 * and an arbitrary attached object, and collects these in the ToolList collection. Like the theme
 * model, it is a plain store whose setters raise no change events.
 */
using System.Collections.ObjectModel;
using System.Windows.Media;
using ICSharpCode.Core;

namespace FileMenuAddin.ViewModel
{
    public class ToolItemModel
    {
        private string _ItemName;
        private string _Name;
        private bool _IsSelected;
        private ImageSource _Icon;
        /// <summary>
        /// Holds any object without checking its type; a caller must cast it back to the type it
        /// stored.
        /// </summary>
        private object _Tag;

        /// <summary>
        /// 釦の表示文字列名
        /// </summary>
        public string ItemName
        {
            get { return _ItemName; }
            set { _ItemName = value; }
        }

        /// <summary>
        /// 釦の名称（コマンドノード("/"からのパス)）
        /// </summary>
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        /// <summary>
        /// 選択されているかどうか
        /// </summary>
        public bool IsSelected
        {
            get { return _IsSelected; }
            set { _IsSelected = value; }
        }

        /// <summary>
        /// 釦に表示するアイコン
        /// </summary>
        public ImageSource Icon
        {
            get { return _Icon; }
            set { _Icon = value; }
        }

        /// <summary>
        ///  釦に紐づけるオブジェクト
        /// </summary>
        public object Tag
        {
            get { return _Tag; }
            set { _Tag = value; }
        }
    }
    /// <summary>
    /// An ObservableCollection of buttons; views see entries added or removed, not edits to an
    /// entry's properties.
    /// </summary>
    public class ToolList : ObservableCollection<ToolItemModel> { }
}
