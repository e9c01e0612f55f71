/*
 * Declares the worksheet members used through the same embedded COM interop: naming, cell and
 * shape access, pictures and saving. _Worksheet holds the members, and Worksheet adds none under
 * the same GUID, so both names refer to one interface.
 */
namespace Microsoft.Office.Interop.Excel
{
    using System.Runtime.InteropServices;

    [ComImport, TypeIdentifier, Guid("000208D8-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _Worksheet
    {
        /// <summary>
        /// Name can be set as well as read, and the new value is passed as a BSTR.
        /// </summary>
        string Name { [return: MarshalAs(UnmanagedType.BStr)] get; [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        /// <summary>All cells of the sheet; indexed by row and column from 1.</summary>
        Range Cells { [return: MarshalAs(UnmanagedType.Interface)] get; }

        /// <summary>
        /// Shapes and Cells come back as interfaces, while Pictures is typed dynamic, so its
        /// members are bound at run time.
        /// </summary>
        Shapes Shapes { [return: MarshalAs(UnmanagedType.Interface)] get; }

        /// <summary>The Range property: a cell or block by A1-style address.</summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        Range get_Range([In, MarshalAs(UnmanagedType.Struct)] object Cell1, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Cell2);

        /// <summary>The pictures of the sheet (missing Index) or one of them.</summary>
        [return: MarshalAs(UnmanagedType.IDispatch)]
        dynamic Pictures([In, Optional, MarshalAs(UnmanagedType.Struct)] object Index);

        /// <summary>
        /// Unlike the workbook's SaveAs, Filename here is a required string. The other options are
        /// VARIANTs that may be left out.
        /// </summary>
        void SaveAs([In, MarshalAs(UnmanagedType.BStr)] string Filename, [In, Optional, MarshalAs(UnmanagedType.Struct)] object FileFormat, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Password, [In, Optional, MarshalAs(UnmanagedType.Struct)] object WriteResPassword, [In, Optional, MarshalAs(UnmanagedType.Struct)] object ReadOnlyRecommended, [In, Optional, MarshalAs(UnmanagedType.Struct)] object CreateBackup, [In, Optional, MarshalAs(UnmanagedType.Struct)] object AddToMru, [In, Optional, MarshalAs(UnmanagedType.Struct)] object TextCodepage, [In, Optional, MarshalAs(UnmanagedType.Struct)] object TextVisualLayout, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Local);
    }

    [ComImport, TypeIdentifier, Guid("000208D8-0000-0000-C000-000000000046")]
    public interface Worksheet : _Worksheet
    {
    }
}
