using System.Runtime.InteropServices;
namespace VecActiveXLib
{
	/// <summary>
	/// Managed events of the source interface _DVecActiveXEvents. The runtime routes adds and
	/// removes to _DVecActiveXEvents_EventProvider.
	/// </summary>
	[ComEventInterface(typeof(_DVecActiveXEvents), typeof(_DVecActiveXEvents_EventProvider))]
	[ComVisible(false), TypeLibType(TypeLibTypeFlags.FHidden)]
	public interface _DVecActiveXEvents_Event
	{
		event _DVecActiveXEvents_SetIdEventHandler SetId;
		event _DVecActiveXEvents_UnselectedTreeEventHandler UnselectedTree;
	}
}
