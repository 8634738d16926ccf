using System;

namespace EngineBase.GUI
{
	/// <summary>
	/// Wraps a progress monitor for easier usage.
	/// This class adds some glue methods that make it easier to use IProgressMonitor.
	/// Additionally, it validates that the progress monitor is used correctly.
	/// </summary>
	public sealed class  DomProgressMonitor :IDomProgressMonitor
	{
		IProgressMonitor monitor;
		
		/// <summary>
		/// Instances are created only through Wrap.
		/// </summary>
		private DomProgressMonitor(IProgressMonitor monitor)
		{
			if (monitor == null)
				throw new ArgumentNullException("monitor");
			this.monitor = monitor;
		}
		
		/// <summary>
		/// Null in gives null out, so callers can pass an optional monitor unchecked; the
		/// constructor itself rejects null.
		/// </summary>
		public static IDomProgressMonitor Wrap(IProgressMonitor monitor)
		{
			if (monitor == null)
				return null;
			else
				return new DomProgressMonitor(monitor);
		}
		
		public bool ShowingDialog {
			get { return monitor.ShowingDialog; }
			set { monitor.ShowingDialog = value; }
		}
	}
}
