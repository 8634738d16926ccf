using System.Runtime.InteropServices;
namespace VecActiveXLib
{
	/// <summary>
	/// Coclass interface of the control: "new VecActiveX()" creates a VecActiveXClass. It carries
	/// the dispatch interface's IID, as type library imports do.
	/// </summary>
	[ComImport, Guid("3E1FF59E-D38A-4756-9C50-4DF2F1A99B8A"), CoClass(typeof(VecActiveXClass))]
	public interface VecActiveX : _DVecActiveX, _DVecActiveXEvents_Event
	{
	}
}
