using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Runtime.InteropServices.ComTypes;
namespace VecActiveXLib
{
	internal sealed partial class _DVecActiveXEvents_EventProvider : _DVecActiveXEvents_Event, IDisposable
	{
		// Private helper methods
		private void Init()
		{
			// Runs lazily from the first add, and again after the last remove has released and
			// nulled the connection point.
			IConnectionPoint connectionPoint = null;
			Guid IID__DVecActiveXEvents = new Guid(new byte[]{168, 122, 245, 29, 165, 57, 41, 75, 154, 128, 145, 252, 123, 56, 9, 206});
			m_ConnectionPointContainer.FindConnectionPoint(ref IID__DVecActiveXEvents, out connectionPoint);
			m_ConnectionPoint = (IConnectionPoint)connectionPoint;
			m_aEventSinkHelpers = new ArrayList();
		}

		// Public implementation

		// Event provider for the _DVecActiveXEvents_SetIdEventHandler event.
		public event _DVecActiveXEvents_SetIdEventHandler SetId
		{
			// Public function used to add events to the COM object's event-handling list.
			add
			{
				// Locking this keeps the sink list and the connection point consistent with each
				// other across add and remove.
				lock (this)
				{	
					_DVecActiveXEvents_SinkHelper sinkHelper;	
					int cookie;

					if(m_ConnectionPoint == null)
					{
						Init();		
					}
					// Every add makes its own sink and Advise call. Adding the same handler twice
					// gives two callbacks and needs two removes.
					sinkHelper = new _DVecActiveXEvents_SinkHelper();
					cookie = 0;
					m_ConnectionPoint.Advise(sinkHelper, out cookie);
					// The cookie is set before the sink joins the list, so any listed sink can be
					// unadvised.
					sinkHelper.m_dwCookie = cookie;
					sinkHelper.m_SetIdDelegate = value;
					m_aEventSinkHelpers.Add(sinkHelper);
				}
			}
			// Public function used to remove events from the COM object's event-handling list.
			remove
			{
				lock (this)
				{	
					if (m_aEventSinkHelpers != null)
					{
						int events = m_aEventSinkHelpers.Count;
						for (int i=0; i<events; i++)
						{
							_DVecActiveXEvents_SinkHelper sinkHelper = (_DVecActiveXEvents_SinkHelper)m_aEventSinkHelpers[i];
							// Only the first sink whose delegate equals value is removed. A
							// handler that was never added is ignored.
							if (sinkHelper.m_SetIdDelegate  != null && sinkHelper.m_SetIdDelegate.Equals(value))
							{
								m_aEventSinkHelpers.RemoveAt(i);
								m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);

								// events is the count before RemoveAt, so 1 means the list is now
								// empty. Releasing and nulling makes the next add call Init again.
								if (events == 1)
								{
									Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								// After RemoveAt the indexes shift and events is stale, so the
								// loop must stop here.
								break;
							}
						}
					}
				}
			}
		}


			// Event provider for the _DVecActiveXEvents_UnselectedTreeEventHandler event.
		public event _DVecActiveXEvents_UnselectedTreeEventHandler UnselectedTree
		{
			// Public function used to add events to the COM object's event-handling list.
			add
			{
				// Same scheme as SetId: one sink per add, the first match is removed, and the last
				// removal releases the connection point.
				lock (this)
				{	
					_DVecActiveXEvents_SinkHelper sinkHelper;	
					int cookie;

					if(m_ConnectionPoint == null)
					{
						Init();		
					}
					sinkHelper = new _DVecActiveXEvents_SinkHelper();
					cookie = 0;
					m_ConnectionPoint.Advise(sinkHelper, out cookie);
					sinkHelper.m_dwCookie = cookie;
					sinkHelper.m_UnselectedTreeDelegate = value;
					m_aEventSinkHelpers.Add(sinkHelper);
				}
			}
			// Public function used to remove events from the COM object's event-handling list.
			remove
			{
				lock (this)
				{	
					if (m_aEventSinkHelpers != null)
					{
						int events = m_aEventSinkHelpers.Count;
						for (int i=0; i<events; i++)
						{
							_DVecActiveXEvents_SinkHelper sinkHelper = (_DVecActiveXEvents_SinkHelper)m_aEventSinkHelpers[i];
							if (sinkHelper.m_UnselectedTreeDelegate  != null && sinkHelper.m_UnselectedTreeDelegate.Equals(value))
							{
								m_aEventSinkHelpers.RemoveAt(i);
								m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);

								if (events == 1)
								{
									Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
						}
					}
				}
			}
		}

		// Constructor.
		public _DVecActiveXEvents_EventProvider(Object container)
		{
			// The container must implement IConnectionPointContainer or this cast throws. No
			// connection point is looked up until a handler is added.
			m_ConnectionPointContainer = (IConnectionPointContainer) container;
		}

		// Destructor.
		public void Dispose()
		{
			ReleaseSinks();
			GC.SuppressFinalize(this);
		}

		// Private internal data members.
		private IConnectionPointContainer m_ConnectionPointContainer;
		private ArrayList m_aEventSinkHelpers;	// ArrayList used for storing the event-sink helper objects.
		private IConnectionPoint m_ConnectionPoint;
	}
}
