/*
 * Exposes only what this program needs from a Word range: its text, read and written as a BSTR,
 * and Paste.
 */
namespace Microsoft.Office.Interop.Word
{
    using System.Runtime.InteropServices;

    [ComImport, TypeIdentifier, Guid("0002095E-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Range
    {
        string Text { [return: MarshalAs(UnmanagedType.BStr)] get; [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        /// <summary>Replaces the range with the clipboard's content.</summary>
        void Paste();
    }
}
