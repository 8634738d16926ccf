/*
 * Wraps one notification for display by pairing the NotifyMessage with its AnimatedLocation and
 * the action to run on close; all three are fixed at construction and exposed read-only.
 */
using System;

namespace EngineBase.Services
{
    public class NotifyMessageViewModel
    {
        private readonly NotifyMessage _content;

        private readonly AnimatedLocation _location;
        public NotifyMessageViewModel(NotifyMessage content, AnimatedLocation location,Action closedAction)
        {
            _content = content;
            _location = location;
            _closedAction = closedAction;
        }

        public NotifyMessage Message
        {
            get { return _content; }
        }
        private readonly Action _closedAction;
        /// <summary>
        /// Returns the stored close action as it was given, which may be null.
        /// </summary>
        public Action CloseCommand
        {
            get
            {
                return _closedAction;
            }
        }
        public AnimatedLocation Location
        {
            get { return _location; }
        }

    }
}
