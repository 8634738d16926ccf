/*
 * Carries a routed event's payload for one breadcrumb item. The constructor fixes the item and its
 * BreadcrumbItem, which stay read-only afterwards. Handlers may fill in the writable Image, Trace
 * and TraceValue for the raiser to read back.
 */
using System.Windows;
using System.Windows.Media;

namespace EngineBase.Controls
{
	public class ApplyPropertiesEventArgs : RoutedEventArgs
	{
		public ApplyPropertiesEventArgs(object item, BreadcrumbItem breadcrumb, RoutedEvent routedEvent)
			: base(routedEvent)
		{
			this.Item = item;
			this.Breadcrumb = breadcrumb;
		}

		BreadcrumbItem _breadcrumb;
		public BreadcrumbItem Breadcrumb
		{
			get { return this._breadcrumb; }
			private set { this._breadcrumb = value; }
		}

		object _item;
		public object Item
		{
			get { return this._item; }
			private set { this._item = value; }
		}

		ImageSource _image;
		public ImageSource Image
		{
			get { return this._image; }
			set { this._image = value; }
		}
		object _trace;
		public object Trace
		{
			get { return this._trace; }
			set { this._trace = value; }
		}
		string _traceValue;
		public string TraceValue
		{
			get { return this._traceValue; }
			set { this._traceValue = value; }
		}
	}
}
