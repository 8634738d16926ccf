/*
 * Hosts a COM ActiveX control in Windows Forms through AxHost and gives it typed managed methods
 * and events. AxHost calls AttachInterfaces, which casts the hosted object into ocx. It then calls
 * CreateSink, which connects an event multicaster to the control's event interface through a
 * connection point, and DetachSink later breaks that connection. Each wrapper method throws
 * InvalidActiveXStateException while ocx is null and otherwise forwards to the control. Events
 * from the control reach the multicaster, which calls the parent's internal Raise methods to fire
 * SetId and UnselectedTree on managed subscribers.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
namespace AxVecActiveXLib {

	[DefaultEvent("SetId")]
	[DesignTimeVisible(true)]
	[AxHost.ClsidAttribute("{5618099c-7fba-4eb8-bce7-00e3bcd53904}")]
	public class AxVecActiveX : System.Windows.Forms.AxHost {
		
		/// <summary>
		/// Null until AttachInterfaces succeeds, and each method checks it before calling through.
		/// </summary>
		private VecActiveXLib._DVecActiveX ocx;
		private AxVecActiveXEventMulticaster eventMulticaster;
		/// <summary>
		/// Set by CreateSink and used by DetachSink. If CreateSink failed it stays null, and the
		/// exception from Disconnect is swallowed there.
		/// </summary>
		private AxHost.ConnectionPointCookie cookie;
		
		
		public AxVecActiveX() : 
				base("5618099c-7fba-4eb8-bce7-00e3bcd53904") {
			// Registers AboutBox so that AxHost's about-box action calls the control's own dialog.
			SetAboutBoxDelegate(new AboutBoxDelegate(AboutBox));
		}
		
		[DispId(-501)]
		[ComAliasName("System.UInt32")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(true)]
		public override System.Drawing.Color BackColor {
			// Falls back to the base color when ocx is null or PropsValid reports false, and
			// otherwise converts the control's OLE color value to a Color.
			get {
                if (((ocx == null) 
							|| (PropsValid() == false))) {
                    return base.BackColor;
                }
				return AxHost.GetColorFromOleColor(this.ocx.BackColor);
			}
			set {
				// Storing the value in the base first keeps the getter's fallback consistent when
				// ocx is not yet available; the value is forwarded only once ocx exists.
				base.BackColor = value;
				if ((ocx != null)) {
					this.ocx.BackColor = AxHost.GetOleColorFromColor(value);
				}
			}
		}
		
		/// <summary>
		/// Handlers may assign e.id, and the multicaster passes that value back to the control.
		/// </summary>
		public event _DVecActiveXEvents_SetIdEventHandler SetId;
		
		public event System.EventHandler UnselectedTree;
		
		public virtual void AboutBox() {
			if ((ocx == null)) {
				throw new AxHost.InvalidActiveXStateException("AboutBox", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			this.ocx.AboutBox();
		}
		
		// Invokes the control's OpenImage method.

		public virtual void OpenImage(string imagePath) {
			if ((ocx == null)) {
				throw new AxHost.InvalidActiveXStateException("OpenImage", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			this.ocx.OpenImage(imagePath);
		}
		
		// Invokes the control's OnLock method.

		public virtual void OnLock() {
			if ((ocx == null)) {
				throw new AxHost.InvalidActiveXStateException("OnLock", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			this.ocx.OnLock();
		}
		
		// Invokes the control's OnUnlock method.

		public virtual void OnUnlock() {
			if ((ocx == null)) {
				throw new AxHost.InvalidActiveXStateException("OnUnlock", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			this.ocx.OnUnlock();
		}
		
		public virtual string GetSampleInfo() {
			if ((ocx == null)) {
				throw new AxHost.InvalidActiveXStateException("GetSampleInfo", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			string retVal = this.ocx.GetSampleInfo();
			return retVal;
		}
		
		// Invokes the control's SetCursorAsPen method.

		public virtual void SetCursorAsPen() {
			if ((ocx == null)) {
				throw new AxHost.InvalidActiveXStateException("SetCursorAsPen", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			this.ocx.SetCursorAsPen();
		}
		
		// Invokes the control's SetCursorAsHand method.

		public virtual void SetCursorAsHand() {
			if ((ocx == null)) {
				throw new AxHost.InvalidActiveXStateException("SetCursorAsHand", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			this.ocx.SetCursorAsHand();
		}
		
		/// <summary>
		/// Forwards the id to the control and returns its answer unchanged.
		/// </summary>
		public virtual bool isRepeat(ushort id) {
			if ((ocx == null)) {
				throw new AxHost.InvalidActiveXStateException("isRepeat", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			bool retVal = this.ocx.isRepeat(id);
			return retVal;
		}
		
		// Invokes the control's MovePoint method.

		public virtual void MovePoint(sbyte nChar, ushort offset) {
			if ((ocx == null)) {
				throw new AxHost.InvalidActiveXStateException("MovePoint", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			this.ocx.MovePoint(nChar, offset);
		}
		
		// Invokes the control's DeletePoint method.

		public virtual bool DeletePoint(ushort id) {
			if ((ocx == null)) {
				throw new AxHost.InvalidActiveXStateException("DeletePoint", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			bool retVal = this.ocx.DeletePoint(id);
			return retVal;
		}
		
		// Invokes the control's SetTreeName method.

		public virtual void SetTreeName(string treeName) {
			if ((ocx == null)) {
				throw new AxHost.InvalidActiveXStateException("SetTreeName", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			this.ocx.SetTreeName(treeName);
		}
		
		// Invokes the control's GetTreeList method.

		public virtual string GetTreeList(string filePath) {
			if ((ocx == null)) {
				throw new AxHost.InvalidActiveXStateException("GetTreeList", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			string retVal = this.ocx.GetTreeList(filePath);
			return retVal;
		}
		
		// Invokes the control's GetPointInfo method.

		public virtual string GetPointInfo(int x, int y) {
			if ((ocx == null)) {
				throw new AxHost.InvalidActiveXStateException("GetPointInfo", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			string retVal = this.ocx.GetPointInfo(x, y);
			return retVal;
		}
		
		/// <summary>
		/// Exceptions are swallowed here, so if the connection cannot be made, no events from the
		/// control reach subscribers.
		/// </summary>
		protected override void CreateSink() {
			try {
				this.eventMulticaster = new AxVecActiveXEventMulticaster(this);
				this.cookie = new AxHost.ConnectionPointCookie(this.ocx, this.eventMulticaster, typeof(VecActiveXLib._DVecActiveXEvents));
			}
			catch (System.Exception) {
			}
		}
		
		protected override void DetachSink() {
			try {
				this.cookie.Disconnect();
			}
			catch (System.Exception) {
			}
		}
		
		/// <summary>
		/// If the cast fails, the exception is swallowed and ocx stays null, so later wrapper calls
		/// throw InvalidActiveXStateException.
		/// </summary>
		protected override void AttachInterfaces() {
			try {
				this.ocx = ((VecActiveXLib._DVecActiveX)(this.GetOcx()));
			}
			catch (System.Exception) {
			}
		}
		
		/// <summary>
		/// Does nothing when no handlers are attached; sender is the AxVecActiveX rather than the
		/// multicaster.
		/// </summary>
		internal void RaiseOnSetId(object sender, _DVecActiveXEvents_SetIdEvent e) {
            if ((SetId != null)) {
                SetId(sender, e);
            }
        }
		
		internal void RaiseOnUnselectedTree(object sender, System.EventArgs e) {
            if ((UnselectedTree != null)) {
                UnselectedTree(sender, e);
            }
        }
	}
	
	/// <summary>
	/// Carries the SetId value in a public mutable field so handlers can change it before it is
	/// read back.
	/// </summary>
	public class _DVecActiveXEvents_SetIdEvent {
		
		public ushort id;
		
		public _DVecActiveXEvents_SetIdEvent(ushort id) {
			this.id = id;
		}
	}
	
	[ClassInterface(ClassInterfaceType.None)]
	public class AxVecActiveXEventMulticaster : VecActiveXLib._DVecActiveXEvents {
		
		private AxVecActiveX parent;
		
		public AxVecActiveXEventMulticaster(AxVecActiveX parent) {
			this.parent = parent;
		}
		
		/// <summary>
		/// Copies id into the event object, fires the event, then writes e.id back through the ref
		/// parameter. For example, if the control passes 5 and a handler sets e.id to 9, the
		/// control receives 9; with no handlers it gets 5 back.
		/// </summary>
		public virtual void SetId(ref ushort id) {
			_DVecActiveXEvents_SetIdEvent e = new _DVecActiveXEvents_SetIdEvent(id);
			this.parent.RaiseOnSetId(this.parent, e);
			id = e.id;
		}
		
		public virtual void UnselectedTree() {
			// The control's event carries no data, so a new empty EventArgs is passed on.
			System.EventArgs e = new System.EventArgs();
			this.parent.RaiseOnUnselectedTree(this.parent, e);
		}
	}
	
	// Delegate for wrapper class to handle multicasting SetId events to clients.
	public delegate void _DVecActiveXEvents_SetIdEventHandler(object sender, _DVecActiveXEvents_SetIdEvent e);
}
