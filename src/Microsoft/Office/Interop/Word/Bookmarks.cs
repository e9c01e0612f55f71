/*
 * Declares the bookmark types of the embedded Word interop. The collection offers only
 * enumeration, and each item offers its name and range.
 */
namespace Microsoft.Office.Interop.Word
{
    using System.Collections;
    using System.Runtime.InteropServices;

    [ComImport, TypeIdentifier, Guid("00020967-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Bookmarks : IEnumerable
    {
    }

    [ComImport, TypeIdentifier, Guid("00020968-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Bookmark
    {
        string Name { [return: MarshalAs(UnmanagedType.BStr)] get; }

        /// <summary>
        /// Range returns the bookmark's range as an interface.
        /// </summary>
        Range Range { [return: MarshalAs(UnmanagedType.Interface)] get; }
    }
}
