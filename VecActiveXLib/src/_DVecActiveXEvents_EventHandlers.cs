using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace VecActiveXLib
{
	// Event delegate for the _DVecActiveXEvents_SetIdEventHandler event.
	[ComVisible(false)]
	public delegate void _DVecActiveXEvents_SetIdEventHandler(ref ushort id);
	
	// Event delegate for the _DVecActiveXEvents_UnselectedTreeEventHandler event.
	[ComVisible(false)]
	public delegate void _DVecActiveXEvents_UnselectedTreeEventHandler();
}
