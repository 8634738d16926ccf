/*
 * Declares the late-bound IDispatch interface through which managed code drives the ActiveX
 * control: opening an image, locking and unlocking, switching cursors, editing points, naming
 * trees and querying string results. Each call is dispatched by its DispId, so the DispIds, not
 * the member names or their order, must match what the control exposes.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace VecActiveXLib
{
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[Guid("3E1FF59E-D38A-4756-9C50-4DF2F1A99B8A")]
	[TypeLibType(TypeLibTypeFlags.FDispatchable)]
	public interface _DVecActiveX
	{
		/// <summary>
		/// -552 is the standard DISPID_ABOUTBOX, so this shows the control's stock About dialog.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(-552)]
		void AboutBox();
		/// <summary>
		/// -501 is the standard DISPID_BACKCOLOR stock property, and the value is an OLE_COLOR
		/// carried as an unsigned 32-bit integer.
		/// </summary>
		[DispId(-501)]
		[ComAliasName("stdole.OLE_COLOR")]
		uint BackColor { get; set; }
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(1)]
		void OpenImage([MarshalAs(UnmanagedType.BStr)] string ImagePath);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    [DispId(2)]
    void OnLock();
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    [DispId(3)]
		void OnUnlock();
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    [DispId(11)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetSampleInfo();
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    [DispId(13)]
		void SetCursorAsPen();
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    [DispId(14)]
		void SetCursorAsHand();
    /// <summary>
    /// Point ids here are unsigned 16-bit values, the same type the SetId event delivers.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    [DispId(15)]
		bool isRepeat(ushort id);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    [DispId(16)]
		void MovePoint(sbyte nChar, ushort offset);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    [DispId(17)]
    bool DeletePoint(ushort id);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    [DispId(18)]
    void SetTreeName([MarshalAs(UnmanagedType.BStr)] string treeName);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    [DispId(19)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetTreeList([MarshalAs(UnmanagedType.BStr)] string filePath);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    [DispId(20)]
		[return: MarshalAs(UnmanagedType.BStr)]
    string GetPointInfo(int x, int y);
	}
}
