/*
 * Holds the bindable state behind one node of a navigation tree: names, icons, node type,
 * expansion, selection and a three-state check mark, with setters raising PropertyChanged so the
 * bound view refreshes. Checking a node pushes the value down to every descendant and then
 * recomputes each ancestor from its children, so a parent whose children disagree shows null.
 * Nodes built with lazy loading start with one shared placeholder child; the first assignment to
 * IsExpand removes it and calls LoadChildren, which a subclass overrides to add the real children.
 * Selecting a node also shows or hides its focus icon.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Xceed.Wpf.AvalonDock.Layout;
using System.Windows.Input;
using System.Windows.Media;
using aTreeViewNodeItem = RasterTransAddin.View.NavigationTreeViewNodeItem;
using EngineEntity.Model;
using EngineBase;
using ICSharpCode.Core.Fluent;


namespace RasterTransAddin.View
{
    /// <summary>
    /// Parent and child links are kept by hand. Adding to Children does not set Parent, and setting
    /// Parent does not add to Children, so code that builds the tree must set both. Upward check
    /// propagation and ancestor expansion only reach nodes whose Parent is set.
    /// </summary>
    public class NavigationTreeViewNodeItem : INotifyPropertyChanged
    {
        /// <summary>
        /// 是否在显示属性栏时为影像数据，主要用于在属性窗口中，此处的取出的属性值永远是多边形的固定属性，为了与系统统一
        /// 在属性窗口中，同时显示勾绘属性属性。
        /// </summary>
        public BaseInfoModel RasterBaseInfo
        {
            get
            {
                return _RasterBaseInfo;
            }
            // Assigning a new model raises no PropertyChanged, so bindings to RasterBaseInfo keep
            // showing the old one.
            set
            {
                _RasterBaseInfo = value;
            }
        }
        private NavigationTreeViewNodeItemCollections _Children;
        private NavigationTreeViewNodeItem _parent;
        /// <summary>
        /// Holds true or false when set directly or when all children agree, and null when the
        /// children differ; nodes start unchecked.
        /// </summary>
        private bool? _isChecked = false;
        private bool _isExpand = false;
        private bool _isSelected = false;
        private Visibility m_btnShow = Visibility.Collapsed;
        private String _groupName; //样地名称即二级节点名称
        private String _displayName; //对外显示的名称，区别绑定变量和显示内容
        private String _name;    //用于窗口的搜索
        private BaseInfoModel _RasterBaseInfo = new BaseInfoModel();
        private ImageSource _icon;     //显示图标
        private ImageSource _focusIcon = null;     //选中图标
        private Visibility _focusIconVisibility = Visibility.Collapsed;     //选中图标显隐
        private NodeType _nodType;



        /// <summary>
        /// One placeholder node shared by every lazily loaded node, which HasTemChild recognises by
        /// reference. It is built with the public constructor, which adds no placeholder of its
        /// own, so creating it does not recurse.
        /// </summary>
        private static NavigationTreeViewNodeItem TemChild = new NavigationTreeViewNodeItem();

        public NavigationTreeViewNodeItem()
        {
            _Children = new NavigationTreeViewNodeItemCollections();
        }

        /// <summary>
        /// With lazyLoadChildren true the node holds only the placeholder, so the tree shows an
        /// expander before any real children exist.
        /// </summary>
        protected NavigationTreeViewNodeItem(NavigationTreeViewNodeItem parent, bool lazyLoadChildren)
        {
            _parent = parent;

            _Children = new NavigationTreeViewNodeItemCollections();
            if (lazyLoadChildren)
            {
                _Children.Add(TemChild);
                NotifyPropertyChanged("ShowCheckBox");
            }
        }
        /// <summary>
        /// 获取或设置节点组名
        /// </summary>
        public String GroupName
        {
            get
            {
                return _groupName;
            }
            set
            {
                _groupName = value;
                NotifyPropertyChanged("GroupName");
            }
        }

        /// <summary>
        /// 获取或设置节点名
        /// </summary>
        public String Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
                NotifyPropertyChanged("Name");
            }
        }
        /// <summary>
        /// 获取或设置节点对外显示名
        /// </summary>
        public String DisplayName
        {
            get
            {
                return _displayName;
            }
            set
            {
                _displayName = value;
                NotifyPropertyChanged("DisplayName");
            }
        }
        /// <summary>
        /// 获取或设置显示调查观测记录按钮
        /// </summary>
        public Visibility IsBtnNode
        {
            get
            {
                return m_btnShow;
            }
            // Like RasterBaseInfo, this setter raises no change notification.
            set
            {
                m_btnShow = value;
            }
        }
        /// <summary>
        /// 获取或设置记录节点相关联的命令
        /// </summary>
        public ICommand OnClick { get; set; }

        public Object Tag { get; set; }

        public String FileName { get; set; }

        public ImageSource Icon
        {
            get
            {
                return _icon;
            }
            set
            {
                _icon = value;
                NotifyPropertyChanged("Icon");
            }
        }

        public String Type { get; set; }

        public ImageSource FocusIcon
        {
            get
            {
                return _focusIcon;
            }
            // The field ends up holding the assigned value in every case. The resource lookup only
            // runs while the field is still null, and any exception it throws is swallowed.
            set
            {
                try
                {
                    if (_focusIcon == null)
                        _focusIcon = FluentResourceService.GetBitmapSource("Navigation_Icon_Check");
                }
                catch
                {
                    //忽略所有错误
                }

                if (_focusIcon != value)
                    _focusIcon = value;
                NotifyPropertyChanged("FocusIcon");
            }
        }
        /// <summary>
        /// 获取或设置当前节点打开状态
        /// </summary>
        public bool IsExpand
        {
            get
            {
                return _isExpand;
            }
            // PropertyChanged fires on every assignment, even when the value does not change.
            set
            {
                if (value != _isExpand)
                {
                    _isExpand = value;
                }

                NotifyPropertyChanged("IsExpand");
                // Writes the parent's field directly, so the parent raises no notification and its
                // own placeholder is not replaced here.
                if (_isExpand && _parent != null)
                    _parent._isExpand = true;

                // The placeholder is swapped for real children the first time IsExpand is assigned
                // at all, whether to true or false.
                if (HasTemChild)
                {
                    Children.Remove(TemChild);
                    LoadChildren();
                }
            }
        }
        public string FathersName { get; set; }//上级节点名称
        public bool? IsChecked
        {
            get { return _isChecked; }
            // An outside assignment pushes the value down to all descendants and then recomputes
            // the ancestors.
            set { SetIsChecked(value, true, true); }
        }
        /// <summary>
        /// Runs on a parent after one of its children changed. The loop keeps the shared value
        /// while the children agree and switches to null at the first difference. For example,
        /// children true, true, false give true after index 1 and null at index 2. With no children
        /// the result is null.
        /// </summary>
        private void CheckParentCheckState()
        {
             bool? state = IsChecked;
            bool? checkState = null;
            int i = 0;
            for (; i < Children.Count(); i++)
            {
                bool? childCheckState = Children[i].IsChecked;
                if (i == 0)
                {
                    checkState = childCheckState;
                }
                else if (checkState != childCheckState)
                {
                    checkState = null;
                }
            }
            if (checkState != null)
            {
                state = checkState;
            }
            // checkedChildren is false so the computed value is not pushed back over the children,
            // while checkedParent keeps the recomputation climbing toward the root.
            SetIsChecked(checkState, false, true);
        }
        private void SetIsChecked(bool? value, bool checkedChildren, bool checkedParent)
        {
            // Returning on an unchanged value is what ends the recursion, both downward and up the
            // ancestor chain.
            if (_isChecked == value)
            {
                return;
            }

            _isChecked = value;

            // Null is never pushed down, because a mixed state can only come from the children
            // themselves.
            if (checkedChildren && value != null && Children != null)
            {
                // Children are called with checkedParent false, so the parent is recomputed once
                // from here and not once per child. ToList iterates over a copy of the collection.
                Children.ToList().ForEach(ch => ch.SetIsChecked(value, true, false));
            }
            if (checkedParent && Parent != null)
            {
                Parent.CheckParentCheckState();
            }

            NotifyPropertyChanged("IsChecked");
        }
        /// <summary>
        /// 获取或设置当前节点选中状态
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                if (_isSelected != value)
                    _isSelected = value;
                NotifyPropertyChanged("IsSelected");
                // FocusIconVisibility follows selection through its property, so its
                // change is raised here.
                if (value)
                    FocusIconVisibility = Visibility.Visible;
                else
                    FocusIconVisibility = Visibility.Collapsed;
            }
        }
        /// <summary>
        /// 选中图标显隐
        /// </summary>
        public Visibility FocusIconVisibility
        {
            get
            {
                return _focusIconVisibility;
            }
            set
            {
                _focusIconVisibility = value;
                NotifyPropertyChanged( "FocusIconVisibility");
            }
        }
        /// <summary>
        /// 获取或设置某个节点类型
        /// </summary>
        public NodeType thisNodeType
        {
            get
            {
                return _nodType;
            }
            set
            {
                _nodType = value;
                NotifyPropertyChanged("thisNodeType");
                // ShowCheckBox is derived from the node type, so its change is raised here as
                // well.
                NotifyPropertyChanged("ShowCheckBox");
            }
        }

        public Visibility ShowCheckBox
        {
            get
            {
                // Only SamplePlot nodes show a check box; every other type is collapsed.
                if (thisNodeType==NodeType.SamplePlot)
                {
                    return Visibility.Visible;
                }
                else
                    return Visibility.Collapsed;
            }
        }
        /// <summary>
        /// 查看节点的名称是否包含某个文本
        /// </summary>
        /// <param name="text">所查文本</param>
        /// <returns>真假</returns>
        public bool DisplayNameContainsText(String text)
        {
            // Matching uses Name, not DisplayName. A null or empty search text matches nothing.
            // The comparison ignores case, so "ab" finds "xABy".
            if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(Name))
                return false;

            return Name.IndexOf(text, StringComparison.InvariantCultureIgnoreCase) > -1;
        }

        /// <summary>
        /// 树结构节点
        /// </summary>
        public NavigationTreeViewNodeItemCollections Children
        {
            get
            {
                return _Children;
            }
            // Replacing the collection raises no PropertyChanged, so a bound tree keeps showing
            // the old collection.
            set
            {
                _Children = value;
            }
        }

        /// <summary>
        /// The base version adds nothing. Lazily loading subclasses fill Children here, after
        /// IsExpand has removed the placeholder.
        /// </summary>
        protected virtual void LoadChildren()
        {
        }
        /// <summary>
        /// 节点父节点
        /// </summary>
        public NavigationTreeViewNodeItem Parent
        {
            get
            {
                return _parent;
            }
            set
            {
                _parent = value;
                NotifyPropertyChanged("Parent");
            }
        }

        public bool HasTemChild
        {
            get
            {
                // True only while the single child is the shared placeholder itself. An empty
                // collection, or any real child, gives false.
                return Children.Count == 1 && Children[0] == TemChild;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
    }

    /// <summary>
    /// View层的树结构节点 
    /// </summary>
    public class NavigationTreeViewNodeItemCollections : ObservableCollection<NavigationTreeViewNodeItem>
    {

    }
}
