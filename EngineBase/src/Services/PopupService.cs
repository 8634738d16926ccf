using System.Windows;

namespace EngineBase.Services
{
    /// <summary>
    /// When a DismissPopup event closes popups.
    /// </summary>
    public enum DismissPopupMode
    {
        Always
    }

    public delegate void DismissPopupEventHandler(object sender, DismissPopupEventArgs e);

    /// <summary>
    /// The routed event an element raises to close the popups it sits in.
    /// </summary>
    public static class PopupService
    {
        public static readonly RoutedEvent DismissPopupEvent = EventManager.RegisterRoutedEvent("DismissPopup",
            RoutingStrategy.Bubble, typeof(DismissPopupEventHandler), typeof(PopupService));
    }
}
