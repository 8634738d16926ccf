/*
 * Models one node of an XML-serializable tree with a display name, selection, expansion and rename
 * state, a child list and a depth level. AddChild sets a child's level to one more than this
 * node's, but the constructors and ClearChildren leave levels alone. Parent is left out of the
 * XML, and this class never sets it. Renaming and the end of a rename are not raised on the item
 * itself. They are reported through the shared NotifyPropertyChangedService singleton as
 * "Renaming" and "RenameOver" notifications, with this item as sender.
 */
using System.Linq;
using System.ComponentModel;
using System.Xml.Serialization;

namespace EngineBase.Collections
{
    [XmlType("HierarchicalItemClass")]
    public class HierarchicalItemClass: IHierarchicalItem<HierarchicalItemClass>
    {
        private HierarchicalNodesList<HierarchicalItemClass> _Children = null;
        private int _HierarchicalLevel = 0;

        private bool _isSelected = false;

        //存储变量
        private string _displayName;
        private bool _isRenamed;
        private HierarchicalItemClass _parent;
        private bool _isExpanded;

        public HierarchicalItemClass()
        {
            _Children = new HierarchicalNodesList<HierarchicalItemClass>();
        }

        public HierarchicalItemClass(int hierarchicalLevel)
            : this()
        {
            _HierarchicalLevel = hierarchicalLevel;
        }

        [XmlAttribute]
        public string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }

        public bool IsRenamed
        {
            get { return _isRenamed; }
            set { _isRenamed = value; }
        }

        public string RenameName
        {
            get { return DisplayName; }
            set
            {
                DisplayName = value;
                NotifyPropertyChangedService.Instance.AddPropertyChangedEvent(this, new PropertyChangedEventArgs("Renaming"));
            }
        }

        [XmlIgnore]
        public HierarchicalItemClass Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }

        [XmlArray]
        public HierarchicalNodesList<HierarchicalItemClass> Children
        {
            get { return _Children; }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                // Only deselecting ends a rename: if IsRenamed was true, it is cleared and
                // RenameOver is raised once. Selecting, or deselecting an item that is not being
                // renamed, raises nothing.
                _isSelected = value;
                if (!_isSelected)
                {
                    if (IsRenamed)
                    {
                        IsRenamed = false;
                        NotifyPropertyChangedService.Instance.AddPropertyChangedEvent(this, new PropertyChangedEventArgs("RenameOver"));
                    }
                }
            }
        }

        public bool IsExpanded
        {
            get { return _isExpanded; }
            set { _isExpanded = value; }
        }

        public bool DisplayNameContainsText(string txt)
        {
            // The substring test is case-sensitive, and a null or empty DisplayName always gives
            // false.
            if (!string.IsNullOrEmpty(DisplayName) && DisplayName.Contains(txt)) return true;

            return false;
        }

        public void AddChild(HierarchicalItemClass child)
        {
            _Children.Add(child);
            // The level is taken from this node's current level after the add, so a parent at
            // level 2 gives the child 3. The child's own descendants are not relevelled, and the
            // child's Parent is not set.
            child._HierarchicalLevel = this.HierarchicalLevel + 1;//改变孩子层次级别
        }

        /// <summary>
        /// 清除所有子节点
        /// </summary>
        public void ClearChildren()
        {
            _Children.Clear();
        }

        /// <summary>
        /// 本身的层次级别
        /// </summary>
        [XmlAttribute]
        public int HierarchicalLevel
        {
            get { return _HierarchicalLevel; }
        }
    }
}
