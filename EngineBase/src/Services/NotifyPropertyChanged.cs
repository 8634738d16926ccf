/*
 * Base classes for view models. NotifyPropertyChanged raises INotifyPropertyChanged by property
 * name, and CheckedNotifyPropertyChanged adds bindable IsSelected and IsChecked flags on top of
 * it.
 */
using System.ComponentModel;
using System.Windows;

namespace EngineBase.Services
{
    /// <summary>
    /// Description:属性改变接口相关
    /// </summary>
    public class NotifyPropertyChanged : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanged( string pro )
        {
            // With no subscriber the call does nothing. The name must match the property name
            // exactly for bindings to refresh.
            if ( PropertyChanged != null )
            {
                PropertyChanged( this, new PropertyChangedEventArgs( pro ) );
            }
        }
    }
    /// <summary>
    /// 3.1 多功能选中属性处理
    /// </summary>
    public class CheckedNotifyPropertyChanged : NotifyPropertyChanged
    {
        /// <summary>
        /// Protected so that subclasses can change the flag without raising PropertyChanged.
        /// </summary>
        protected bool _isSelected = false;
        /// <summary>
        /// 1.1 选中一项
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                // The event fires on every set, even when the value is unchanged.
                _isSelected = value;
                base.RaisePropertyChanged( "IsSelected" );//当IsSelected = true 时会触发每一项View针对该值改变Control
            }
        }

        protected bool _isChecked = false;
        /// <summary>
        /// 1.2 是否勾选
        /// </summary>
        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                _isChecked = value;
                base.RaisePropertyChanged( "IsChecked" );
            }
        }
    }
}
