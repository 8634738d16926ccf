// Stand-in for Xceed.Wpf.AvalonDock.Layout.LayoutContent: a document or tool pane's model, with
// its title and content. Close() asks OnClosing (which may cancel), takes the content out of its
// container and calls OnClosed, which raises Closed. Float() moves it into a floating window of
// the layout.
using System;
using System.ComponentModel;

namespace Xceed.Wpf.AvalonDock.Layout
{
    public abstract class LayoutContent : LayoutElement
    {
        private string _title;
        private object _content;

        public event EventHandler Closed;

        protected LayoutContent()
        {
            CanClose = true;
            CanFloat = true;
        }

        public string Title
        {
            get { return _title; }
            set { _title = value; RaisePropertyChanged("Title"); }
        }

        public object Content
        {
            get { return _content; }
            set { _content = value; RaisePropertyChanged("Content"); }
        }

        public bool CanClose { get; set; }
        public bool CanFloat { get; set; }

        /// <summary>Closes the content unless OnClosing cancels: it leaves its container and OnClosed runs.</summary>
        public void Close()
        {
            CancelEventArgs args = new CancelEventArgs();
            OnClosing(args);
            if (args.Cancel)
                return;
            ILayoutRoot root = Root;
            if (root != null && root.ActiveContent == this)
                root.ActiveContent = null;
            if (Parent != null)
                Parent.RemoveChild(this);
            OnClosed();
        }

        protected virtual void OnClosing(CancelEventArgs args)
        {
        }

        protected virtual void OnClosed()
        {
            if (Closed != null)
                Closed(this, EventArgs.Empty);
        }

        /// <summary>Moves the content out of its pane into a new floating window of the layout and activates it.</summary>
        public void Float()
        {
            ILayoutRoot root = Root;
            if (root == null)
                return;
            root.FloatingWindows.Add(CreateFloatingWindow());
            root.ActiveContent = this;
        }

        internal abstract LayoutFloatingWindow CreateFloatingWindow();
    }
}
