/*
 * Declares the document members this program uses through the embedded Word interop: bookmarks,
 * tables and inline shapes to read or fill, then saving and closing. Calls go through IDispatch
 * and the type is matched by its GUID, so the list holds only what is used.
 */
namespace Microsoft.Office.Interop.Word
{
    using System.Runtime.InteropServices;

    [ComImport, TypeIdentifier, Guid("0002096B-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Document
    {
        Bookmarks Bookmarks { [return: MarshalAs(UnmanagedType.Interface)] get; }

        /// <summary>The tables of the document; Add(range, rows, columns, ...) puts a new one at a range.</summary>
        dynamic Tables { [return: MarshalAs(UnmanagedType.IDispatch)] get; }

        /// <summary>The pictures in the text flow, indexed from 1.</summary>
        dynamic InlineShapes { [return: MarshalAs(UnmanagedType.IDispatch)] get; }

        /// <summary>
        /// Save takes no options, unlike SaveAs2.
        /// </summary>
        void Save();

        /// <summary>
        /// Every option is a ref object marshaled as a VARIANT. C# lets COM calls drop the ref and
        /// omit any of them, and omitted ones are sent as missing values.
        /// </summary>
        void SaveAs2([In, Optional, MarshalAs(UnmanagedType.Struct)] ref object FileName, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object FileFormat, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object LockComments, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object Password, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object AddToRecentFiles, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object WritePassword, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object ReadOnlyRecommended, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object EmbedTrueTypeFonts, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object SaveNativePictureFormat, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object SaveFormsData, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object SaveAsAOCELetter, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object Encoding, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object InsertLineBreaks, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object AllowSubstitutions, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object LineEnding, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object AddBiDiMarks, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object CompatibilityMode);

        /// <summary>
        /// Close follows the same ref pattern, so a caller can pass only SaveChanges and leave the
        /// rest to the document's defaults.
        /// </summary>
        void Close([In, Optional, MarshalAs(UnmanagedType.Struct)] ref object SaveChanges, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object OriginalFormat, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object RouteDocument);
    }
}
