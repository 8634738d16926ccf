using System.Runtime.InteropServices;
namespace VecActiveXLib
{
	internal sealed partial class _DVecActiveXEvents_EventProvider
	{
		// Destructor: a provider dropped without Dispose still lets go of its sinks.
		~_DVecActiveXEvents_EventProvider()
		{
			ReleaseSinks();
		}

		// Unadvises every sink still listed and releases the connection point.
		private void ReleaseSinks()
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
					return;
				foreach (_DVecActiveXEvents_SinkHelper sinkHelper in m_aEventSinkHelpers)
					m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
				Marshal.ReleaseComObject(m_ConnectionPoint);
				m_ConnectionPoint = null;
				m_aEventSinkHelpers = null;
			}
		}
	}
}
