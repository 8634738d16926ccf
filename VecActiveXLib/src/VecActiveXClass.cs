/*
 * Declares a managed wrapper class for a COM control, so its methods and properties have no bodies
 * and every call is forwarded to the control. The class implements the control's dispatch
 * interface, a second interface, and the event interface. Strings cross the boundary as BSTRs in
 * both directions. Handlers for SetId and UnselectedTree are attached through the source interface
 * that the class attribute names.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
namespace VecActiveXLib
{
	/// <summary>
	/// ComSourceInterfaces names the event interface in a double-null-terminated list. The runtime
	/// uses it to back the SetId and UnselectedTree events of _DVecActiveXEvents_Event.
	/// </summary>
	[ComImport, ClassInterface(ClassInterfaceType.None), ComSourceInterfaces("VecActiveXLib._DVecActiveXEvents\0\0"), TypeLibType((short) 2),Guid("5618099C-7FBA-4EB8-BCE7-00E3BCD53904")]
	public class VecActiveXClass : _DVecActiveX, VecActiveX, _DVecActiveXEvents_Event
	{
		/// <summary>
		/// Members are extern InternalCall, so the runtime forwards each call to the COM object.
		/// DispIds must equal those in _DVecActiveX; -552 is 0xfffffdd8.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(-552)]//0xfffffdd8
		public virtual extern void AboutBox();

		/// <summary>
		/// The -501 id is the standard dispatch id for BackColor, and the value is typed as a uint
		/// marked as OLE_COLOR.
		/// </summary>
		[DispId(-501)]
		[ComAliasName("stdole.OLE_COLOR")]
		public virtual extern uint BackColor
		{
			// The property's accessors are methods, so each accessor needs its own InternalCall
			// mark for its call to be forwarded.
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			set;
		}

		/// <summary>
		/// These events are extern, so adding or removing a handler is done by the runtime through
		/// the source interface and not by code in this class.
		/// </summary>
		public virtual extern event _DVecActiveXEvents_SetIdEventHandler SetId;
		public virtual extern event _DVecActiveXEvents_UnselectedTreeEventHandler UnselectedTree;

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    [DispId(1)]//1
		public virtual extern void OpenImage([MarshalAs(UnmanagedType.BStr)] string ImagePath);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    [DispId(2)]//2
    public virtual extern void OnLock();

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    [DispId(3)]//3
		public virtual extern void OnUnlock();

    /// <summary>
    /// The ids skip from 3 to 11. Dispatch matches ids by value, so gaps in the numbering are
    /// allowed.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    [DispId(11)]//11
		[return: MarshalAs(UnmanagedType.BStr)]
		public virtual extern string GetSampleInfo();

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    [DispId(13)]//13
		public virtual extern void SetCursorAsPen();

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    [DispId(14)]//14
		public virtual extern void SetCursorAsHand();

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    [DispId(15)]//15
		public virtual extern bool isRepeat(ushort id);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    [DispId(16)]//16
		public virtual extern void MovePoint(sbyte nChar, ushort offset);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    [DispId(17)]//17
    public virtual extern bool DeletePoint(ushort id);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    [DispId(18)]//18
    public virtual extern void SetTreeName([MarshalAs(UnmanagedType.BStr)] string treeName);
			
		/// <summary>
		/// Attribute order differs from the other members but has no effect on dispatch.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		[DispId(19)]
		public virtual extern string GetTreeList([MarshalAs(UnmanagedType.BStr)] string filePath);

    /// <summary>
    /// The returned BSTR is turned into a managed string, and a null BSTR arrives as null.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    [DispId(20)]//20
		[return: MarshalAs(UnmanagedType.BStr)]
		public virtual extern string GetPointInfo(int x, int y);
	}
}
