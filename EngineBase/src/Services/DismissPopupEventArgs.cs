using System;
using System.Windows;

namespace EngineBase.Services
{
    /// <summary>Additional details about the DismissPopup attached event.</summary>
    public class DismissPopupEventArgs : RoutedEventArgs
    {
        DismissPopupMode dismissMode;

        /// <summary>Specifies which popups should be dismissed.</summary>
        public DismissPopupMode DismissMode
        {
            get { return dismissMode; }
            set { dismissMode = value; }
        }

        /// <summary>
        /// Constructs an instance of the DismissPopupEventArgs class
        /// with <see cref="DismissPopupMode.Always"/> as default mode.
        /// </summary>
        public DismissPopupEventArgs()
            : this(DismissPopupMode.Always)
        {
        }

        /// <summary>Constructs an instance of the DismissPopupEventArgs class.</summary>
        /// <param name="dismissMode">Specifies which popups should be dismissed.</param>
        public DismissPopupEventArgs(DismissPopupMode dismissMode)
        {
            // The routed event is fixed here, so an instance can be raised without setting it
            // separately.
            this.RoutedEvent = PopupService.DismissPopupEvent;
            this.DismissMode = dismissMode;
        }

		/// <summary>
		/// Calls the typed handler directly rather than through the generic delegate invoke. A
		/// handler that is not a DismissPopupEventHandler makes the cast throw.
		/// </summary>
		protected override void InvokeEventHandler(Delegate genericHandler, object genericTarget)
		{
			DismissPopupEventHandler handler = (DismissPopupEventHandler)genericHandler;
			handler(genericTarget, this);
		}
    }
}
