/*
 * Declares the dispatch interface that the control calls back on. SetId passes its id by
 * reference, so a handler can assign to it.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace VecActiveXLib
{
	[ComImport]
	[TypeLibType(TypeLibTypeFlags.FDispatchable)]
	[Guid("1DF57AA8-39A5-4B29-9A80-91FC7B3809CE")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface _DVecActiveXEvents
	{
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(1)]
		void SetId(ref ushort id);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(3)]
		void UnselectedTree();
	}
}
