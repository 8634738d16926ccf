using EngineBase.GUI;

namespace EngineBase.Services.StatusBar
{
    /// <summary>
    /// The main window's status bar: messages, positions, mode and a progress bar.
    /// </summary>
    public interface IStatusBarService
    {
        void Update();

        void SetCaretPosition(string x, string y, string charOffset);

        void SetOtherPosition(string x, string y, string unit);

        void SetOnlineMode(bool onlineMode);

        void SetMessage(string message, bool highlighted = false, IImage icon = null);

        object LockObject { get; }

        void DisplayPro(string name, int work, OperationStatus operateStatus);

        void HidePro(bool? isFinished = true);
    }
}
