/*
 * Holds the values that describe one selectable theme entry: caption, width and icon size as
 * strings, tooltip, icon image, selection flag and the ThemeType it refers to. The setters only
 * store values and raise no change notification, so a bound view picks up an edit only when it
 * reads the property again. ThemeItemModelCollection groups these entries in an
 * ObservableCollection.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Media;
using ICSharpCode.Core;

using EngineBase;

namespace FileMenuAddin.ViewModel
{
    class ThemeItemModel
    {
        private string _DisplayName;
        private string _ItemWidth;
        private string _ItemIconWidth;
        private string _ItemIconHeight;
        private string _ItemToolTip;
        private ImageSource _ItemIcon;
        /// <summary>
        /// Plain flag; nothing here deselects other items when it is set, so several entries can be
        /// selected at once.
        /// </summary>
        private bool _IsSelected;
        /// <summary>
        /// The ThemeType that this entry stands for.
        /// </summary>
        private ThemeType _ReferTheme;

        public string DisplayName
        {
            get { return _DisplayName; }
            set { _DisplayName = value; }
        }

        public string ItemWidth
        {
            get { return _ItemWidth; }
            set { _ItemWidth = value; }
        }

        public string ItemIconWidth
        {
            get { return _ItemIconWidth; }
            set { _ItemIconWidth = value; }
        }

        public string ItemIconHeight
        {
            get { return _ItemIconHeight; }
            set { _ItemIconHeight = value; }
        }

        public string ItemToolTip
        {
            get { return _ItemToolTip; }
            set { _ItemToolTip = value; }
        }

        public ImageSource ItemIcon
        {
            get { return _ItemIcon; }
            set { _ItemIcon = value; }
        }

        public bool IsSelected
        {
            get { return _IsSelected; }
            set { _IsSelected = value; }
        }

        public ThemeType ReferTheme
        {
            get { return _ReferTheme; }
            set { _ReferTheme = value; }
        }
    }
    /// <summary>
    /// Raises notifications only when entries are added, removed, moved or replaced, not when a
    /// property of an entry changes.
    /// </summary>
    class ThemeItemModelCollection : ObservableCollection<ThemeItemModel> { }
}
