using System;
using System.Threading;

namespace EngineBase.GUI
{
	/// <summary>
	/// This class represents a system of progress classes.
	/// It can accept progress events and store them in variables so that they can be queried, but doesn't
	/// otherwise do anything visible.
	/// All IProgressMonitors can be treated like the DummyProgressMonitors.
	/// </summary>
	public sealed class DummyProgressMonitor: IProgressMonitor, IDisposable
	{
		#region Properties
		public string TaskName { get; set; }

		public bool ShowingDialog { get; set; }

		public OperationStatus Status { get; set; }

		public System.Threading.CancellationToken CancellationToken { get; set; }

		public double Progress { get;set;}
		#endregion

		/// <summary>
		/// The sub-task shares only the cancellation token; workAmount is not used, and the
		/// sub-task's progress is not passed back to this monitor.
		/// </summary>
		public IProgressMonitor CreateSubTask(double workAmount)
		{
			var instance = new DummyProgressMonitor();
			instance.CancellationToken = this.CancellationToken;
			return instance;
		}
		
		/// <summary>
		/// Holds no resources, so there is nothing to release.
		/// </summary>
		public void Dispose()
		{
		}
	}
}
