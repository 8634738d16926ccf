using EngineBase.Services;
using System.Collections.ObjectModel;

namespace AndroidAssistant.ViewModel
{
    /// <summary>
    /// One entry of the tablet browser: a root, a folder, a file or a group node. Flag 1 is a
    /// folder, 2 a folder holding an .RMP file, 3 an .RMP file; other files are 0.
    /// </summary>
    public class AndroidBrowserItem : NotifyPropertyChanged
    {
        private AndroidBrowserItems _children = new AndroidBrowserItems();
        private string _itemType;
        private bool _isExpanded;
        private bool _isSelected;

        public string DisplayName { get; set; }

        public string FullPath { get; set; }

        /// <summary>
        /// "root", "dir", "file" or a group marker. A "dir" entry starts with Flag 1, so it can be
        /// opened.
        /// </summary>
        public string ItemType
        {
            get { return _itemType; }
            set
            {
                _itemType = value;
                if (value == "dir")
                    Flag = 1;
            }
        }

        public long ItemSize { get; set; }

        public string LastModifiedTime { get; set; }

        public int Flag { get; set; }

        public bool IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                _isExpanded = value;
                RaisePropertyChanged("IsExpanded");
            }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                RaisePropertyChanged("IsSelected");
            }
        }

        public AndroidBrowserItem Parent { get; set; }

        /// <summary>
        /// The topmost item above this one (the item itself when it has no parent).
        /// </summary>
        public AndroidBrowserItem Root
        {
            get
            {
                AndroidBrowserItem root = this;
                while (root.Parent != null)
                    root = root.Parent;
                return root;
            }
        }

        public AndroidBrowserItems Children
        {
            get { return _children; }
        }

        /// <summary>
        /// Adds the item and makes this its parent (an item added to a group node moves under it).
        /// </summary>
        public void AddChild(AndroidBrowserItem child)
        {
            child.Parent = this;
            _children.Add(child);
        }

        /// <summary>
        /// 是否包含该路径的子项
        /// </summary>
        public bool HasChild(string fullPath)
        {
            return GetChildIndex(fullPath) >= 0;
        }

        /// <summary>
        /// 是否包含该标记的子项
        /// </summary>
        public bool HasChild(int flag)
        {
            foreach (AndroidBrowserItem child in _children)
            {
                if (child.Flag == flag)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Index of the first child with this path, -1 when there is none.
        /// </summary>
        public int GetChildIndex(string fullPath)
        {
            for (int i = 0; i < _children.Count; i++)
            {
                if (_children[i].FullPath == fullPath)
                    return i;
            }
            return -1;
        }
    }

    /// <summary>
    /// 安卓浏览项集合
    /// </summary>
    public class AndroidBrowserItems : ObservableCollection<AndroidBrowserItem>
    {
    }
}
