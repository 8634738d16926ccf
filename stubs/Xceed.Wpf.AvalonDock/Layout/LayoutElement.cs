// Stand-in for Xceed.Wpf.AvalonDock.Layout.LayoutElement: the base of every layout model element,
// holding its parent; the root is found by walking up the parents.
using System.ComponentModel;
using System.Windows;

namespace Xceed.Wpf.AvalonDock.Layout
{
    public abstract class LayoutElement : DependencyObject, ILayoutElement, INotifyPropertyChanged
    {
        private ILayoutContainer _parent;

        public event PropertyChangedEventHandler PropertyChanged;

        public ILayoutContainer Parent
        {
            get { return _parent; }
            set
            {
                if (_parent == value)
                    return;
                ILayoutContainer oldParent = _parent;
                _parent = value;
                OnParentChanged(oldParent, value);
                RaisePropertyChanged("Parent");
                RaisePropertyChanged("Root");
            }
        }

        public ILayoutRoot Root
        {
            get
            {
                ILayoutElement element = this;
                while (element != null && !(element is ILayoutRoot))
                    element = element.Parent;
                return element as ILayoutRoot;
            }
        }

        protected virtual void OnParentChanged(ILayoutContainer oldValue, ILayoutContainer newValue)
        {
        }

        /// <summary>
        /// Puts child into a container's one-child slot: the old child loses this parent, the new one
        /// leaves its old parent and gets this one; then propertyName is raised.
        /// </summary>
        protected void SetSingleChild<T>(ref T slot, T child, string propertyName) where T : LayoutElement
        {
            if (slot == child)
                return;
            if (slot != null && slot.Parent == this)
                slot.Parent = null;
            slot = child;
            if (child != null)
            {
                if (child.Parent != null && child.Parent != this)
                    child.Parent.RemoveChild(child);
                child.Parent = (ILayoutContainer)this;
            }
            RaisePropertyChanged(propertyName);
        }

        protected void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
