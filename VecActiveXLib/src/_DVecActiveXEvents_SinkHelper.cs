using System.Runtime.InteropServices;
namespace VecActiveXLib
{
	/// <summary> 
	/// 이벤트 콜백함수의 호출자 : 델리게이트를 등록하여 콜백함수를 실행하여 준다...
	/// </summary>
	[ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FHidden)]
	public sealed class _DVecActiveXEvents_SinkHelper : _DVecActiveXEvents
	{
		// Pointer to the event-handler method for the _DVecActiveXEvents_SetIdEventHandler event.
		public _DVecActiveXEvents_SetIdEventHandler m_SetIdDelegate;
		// Pointer to the event-handler method for the _DVecActiveXEvents_UnselectedTreeEventHandler event.
		public _DVecActiveXEvents_UnselectedTreeEventHandler m_UnselectedTreeDelegate;
		/// <summary>
		/// Cookie returned by Advise for this sink. The remove accessor passes it to Unadvise, so
		/// it must keep the value set there.
		/// </summary>
		public int m_dwCookie;

		// This method is called by unmanaged code when the COM type library defines a callback 
		// method named SetId.
		public void SetId(ref ushort id)
		{
			// Each sink holds only one delegate. The other handler field stays null, so that
			// callback does nothing on this sink.
			if (m_SetIdDelegate != null)
				m_SetIdDelegate(ref id);
		}

		// This method is called by unmanaged code when the COM type library defines a callback 
		// method named UnselectedTree.
		public void UnselectedTree()
		{
			if (m_UnselectedTreeDelegate != null)
				m_UnselectedTreeDelegate();
		}

		// Helper initialization code.
		internal _DVecActiveXEvents_SinkHelper()
		{
			m_dwCookie = 0;
			m_SetIdDelegate = null;
			m_UnselectedTreeDelegate = null;
		}
	}
}
