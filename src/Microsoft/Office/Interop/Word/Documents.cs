/*
 * Declares the slice of Word's document collection that this program calls, as an embeddable COM
 * interface. Open loads an existing file and Add creates a new document, and each returns the
 * resulting Document. Enumerating the collection comes through IEnumerable.
 */
namespace Microsoft.Office.Interop.Word
{
    using System.Collections;
    using System.Runtime.InteropServices;

    /// <summary>
    /// TypeIdentifier and the Guid let the runtime treat this as the same type as any other
    /// declaration that carries that interface ID. InterfaceIsIDispatch routes every call through
    /// IDispatch rather than a vtable.
    /// </summary>
    [ComImport, TypeIdentifier, Guid("0002096C-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Documents : IEnumerable
    {
        /// <summary>
        /// Every argument is a ref object marshaled as a VARIANT. All but FileName are marked
        /// Optional, so C# callers may leave them out and the object sees them as not supplied.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        Document Open([In, MarshalAs(UnmanagedType.Struct)] ref object FileName, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object ConfirmConversions, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object ReadOnly, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object AddToRecentFiles, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object PasswordDocument, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object PasswordTemplate, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object Revert, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object WritePasswordDocument, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object WritePasswordTemplate, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object Format, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object Encoding, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object Visible, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object OpenAndRepair, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object DocumentDirection, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object NoEncodingDialog, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object XMLTransform);

        /// <summary>
        /// Uses the same VARIANT convention as Open, and all four arguments are optional.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        Document Add([In, Optional, MarshalAs(UnmanagedType.Struct)] ref object Template, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object NewTemplate, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object DocumentType, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object Visible);
    }
}
