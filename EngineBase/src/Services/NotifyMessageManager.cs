using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using EngineBase.Controls.PopWindow;
using MahApps.Metro.Controls;

namespace EngineBase.Services
{
    /// <summary>
    /// Called by a notice window when it closes, to free its place on the screen.
    /// </summary>
    public delegate void CloseSetModeEmptyHandle();

    /// <summary>
    /// Shows queued notices as NotifyMessageWpfWindow windows stacked upwards from the
    /// bottom right corner of the work area, as many at once as fit in its height; the rest
    /// wait until a place is free.
    /// </summary>
    public class NotifyMessageManager
    {
        readonly double _screenWidth;
        readonly double _screenHeight;
        readonly double _messageWidth;
        readonly double _messageHeight;
        readonly Dispatcher _dispatcher;
        readonly Queue<NotifyMessage> _queue = new Queue<NotifyMessage>();
        readonly NotifyMessageViewModel[] _places;
        bool _started;

        public NotifyMessageManager(double screenWidth, double screenHeight, double messageWidth, double messageHeight, MetroWindow owner)
        {
            _screenWidth = screenWidth;
            _screenHeight = screenHeight;
            _messageWidth = messageWidth;
            _messageHeight = messageHeight;
            _places = new NotifyMessageViewModel[Math.Max(1, (int)(screenHeight / messageHeight))];
            if (owner != null)
                _dispatcher = owner.Dispatcher;
            else if (Application.Current != null)
                _dispatcher = Application.Current.Dispatcher;
            else
                _dispatcher = Dispatcher.CurrentDispatcher;
        }

        /// <summary>
        /// Starts showing notices; those queued before are shown now.
        /// </summary>
        public void Start()
        {
            _started = true;
            _dispatcher.BeginInvoke(new Action(ShowQueued));
        }

        /// <summary>
        /// Queues a notice; it may be called from any thread.
        /// </summary>
        public void EnqueueMessage(NotifyMessage message)
        {
            lock (_queue)
                _queue.Enqueue(message);
            if (_started)
                _dispatcher.BeginInvoke(new Action(ShowQueued));
        }

        void ShowQueued()
        {
            while (true)
            {
                int place = Array.IndexOf(_places, null);
                if (place < 0)
                    return;
                NotifyMessage message;
                lock (_queue)
                {
                    if (_queue.Count == 0)
                        return;
                    message = _queue.Dequeue();
                }
                Show(message, place);
            }
        }

        void Show(NotifyMessage message, int place)
        {
            double left = _screenWidth - _messageWidth;
            double top = _screenHeight - (place + 1) * _messageHeight;
            NotifyMessageWpfWindow window = new NotifyMessageWpfWindow();
            _places[place] = new NotifyMessageViewModel(message, new AnimatedLocation(left, left, top + _messageHeight, top), () => window.Close());
            Brush skin = window.TryFindResource(message.SkinName) as Brush;
            if (skin != null)
                window.Background = skin;
            window.Left = left;
            window.Top = top;
            window.ClickTipStr = message.ClickTip ?? "";
            window.ClickTip = () => { if (message.OnClick != null) message.OnClick(); };
            window._SetModelEmpty = () =>
            {
                _places[place] = null;
                _dispatcher.BeginInvoke(new Action(ShowQueued));
            };
            window.Show(message.BodyText, message.HeaderText, ShowWay.TwoWay, _messageWidth, _messageHeight);
        }
    }
}
