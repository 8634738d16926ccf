using System;
using System.Windows;

namespace EngineBase.Services
{
    /// <summary>
    /// The clipboard as a service that ClipboardService looks up in the service container.
    /// </summary>
    public interface IClipboard
    {
        void Clear();

        IDataObject GetDataObject();

        void SetDataObject(object data);

        void SetDataObject(object data, bool copy);

        string GetText();

        void SetText(string text);

        bool ContainsText();

        bool IsCurrent(IDataObject data);

        void OnEngineBaseCommandsEvent(object sender, EngineBaseCommandsEventArgs e);
    }

    /// <summary>
    /// Raised by the program's edit commands (cut, copy, paste) for the clipboard service.
    /// </summary>
    public class EngineBaseCommandsEventArgs : EventArgs
    {
    }
}
