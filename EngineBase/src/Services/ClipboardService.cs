/*
 * Exposes clipboard operations as static methods that forward each call to the IClipboard service
 * resolved from ServiceSingleton.
 */
using System;
using System.Windows;
using ICSharpCode.Core;

namespace EngineBase.Services
{
    public class ClipboardService
    {
        public static IClipboard Service
        {
            // The service is looked up again on every call rather than cached in this class.
            get { return ServiceSingleton.GetRequiredService<IClipboard>(true); }
        }

        /// <summary>
        /// 清空剪贴板的内容
        /// </summary>
        public static void Clear()
        {
            Service.Clear();
        }

        public static IDataObject GetDataObject()
        {
            return Service.GetDataObject();
        }

        public static void SetDataObject(object data)
        {
            Service.SetDataObject(data);
        }

        public static void SetDataObject(object data, bool copy)
        {
            Service.SetDataObject(data, copy);
        }

        public static string GetText()
        {
            return Service.GetText();
        }

        public static void SetText(string text)
        {
            Service.SetText(text);
        }

        public static bool ContainsText()
        {
            return Service.ContainsText();
        }

        public static bool IsCurrent(IDataObject data)
        {
            return Service.IsCurrent(data);
        }

		/// <summary>
		/// Forwards command events unchanged to the clipboard service, so this static method can be
		/// attached directly as an event handler.
		/// </summary>
		public static void OnEngineBaseCommandsEvent(Object sender, EngineBaseCommandsEventArgs e)
		{
				Service.OnEngineBaseCommandsEvent(sender, e);
		}
	}
}
