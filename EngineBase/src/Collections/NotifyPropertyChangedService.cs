/*
 * A lazily created single instance that rebroadcasts property-change notifications. Any object can
 * call AddPropertyChangedEvent, and every subscriber to PropertyChanged receives it with the
 * original sender. When there are no subscribers, the call does nothing.
 */
namespace EngineBase.Collections
{
    using System;
    using System.ComponentModel;

    //属性通用通知类
    public class NotifyPropertyChangedService
    {
        private static NotifyPropertyChangedService _instance = null;

        public static NotifyPropertyChangedService Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new NotifyPropertyChangedService();
                return _instance;
            }
        }

        public void AddPropertyChangedEvent(Object sender, PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
                PropertyChanged(sender, e);
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
