// Stand-in for the maker's additions to the add-in core: IStatusUpdate, ForceSetControlStatusType,
// ICanBeDirty and ISplashScreen.
using System;

namespace ICSharpCode.Core
{
    /// <summary>
    /// How a status update treats the controls built from the add-in tree. Different callers name
    /// different members; this enum holds every member a caller names.
    /// </summary>
    public enum ForceSetControlStatusType
    {
        /// <summary>Each control takes the state its conditions and command give.</summary>
        Automatic,
        /// <summary>Every control is disabled.</summary>
        Disable,
        /// <summary>The state is set again after the licence level changed.</summary>
        AfterSetLicenseLevel,
        /// <summary>Trial (user experience) edition.</summary>
        尝试用户体验版,
        /// <summary>Preview edition.</summary>
        预览版,
        /// <summary>Product buttons stay disabled.</summary>
        FORCE_KEEPRODUCT_BTNDISABLE,
        /// <summary>Product test version.</summary>
        FORCE_PRODUCT_TESTVERSION
    }

    /// <summary>
    /// A control built from the add-in tree that re-reads its text, state and style on request.
    /// </summary>
    public interface IStatusUpdate
    {
        void UpdateText();

        /// <summary>
        /// Sets the state; without an argument as the control's conditions and command give it.
        /// </summary>
        void UpdateStatus(ForceSetControlStatusType forceType = ForceSetControlStatusType.Automatic);

        /// <summary>Applies the style dictionary at the given URI.</summary>
        void UpdateSyle(string styleUri);
    }

    /// <summary>
    /// Content that can have unsaved changes.
    /// </summary>
    public interface ICanBeDirty
    {
        bool IsDirty { get; }

        event EventHandler IsDirtyChanged;
    }

    /// <summary>
    /// Marks the program's splash screen window; no caller calls a member through it.
    /// </summary>
    public interface ISplashScreen
    {
    }
}
