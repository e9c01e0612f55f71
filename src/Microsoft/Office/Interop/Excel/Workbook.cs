/*
 * Declares the part of a workbook's COM interface that this program calls: its sheet collections,
 * saving under a new name, and closing. It is an embedded interop type matched to the real one by
 * its GUID. Calls go through IDispatch, so only the members that are used need to appear.
 */
namespace Microsoft.Office.Interop.Excel
{
    using System.Runtime.InteropServices;

    [ComImport, TypeIdentifier, Guid("000208DA-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Workbook
    {
        /// <summary>All sheets of the workbook, charts included.</summary>
        Sheets Sheets { [return: MarshalAs(UnmanagedType.Interface)] get; }

        /// <summary>The worksheets of the workbook.</summary>
        Sheets Worksheets { [return: MarshalAs(UnmanagedType.Interface)] get; }

        /// <summary>
        /// Every argument except AccessMode is an object marshaled as a VARIANT. One left out in C#
        /// is sent as missing, and the workbook then applies its own default.
        /// </summary>
        void SaveAs([In, Optional, MarshalAs(UnmanagedType.Struct)] object Filename, [In, Optional, MarshalAs(UnmanagedType.Struct)] object FileFormat, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Password, [In, Optional, MarshalAs(UnmanagedType.Struct)] object WriteResPassword, [In, Optional, MarshalAs(UnmanagedType.Struct)] object ReadOnlyRecommended, [In, Optional, MarshalAs(UnmanagedType.Struct)] object CreateBackup, [In, Optional] XlSaveAsAccessMode AccessMode, [In, Optional, MarshalAs(UnmanagedType.Struct)] object ConflictResolution, [In, Optional, MarshalAs(UnmanagedType.Struct)] object AddToMru, [In, Optional, MarshalAs(UnmanagedType.Struct)] object TextCodepage, [In, Optional, MarshalAs(UnmanagedType.Struct)] object TextVisualLayout, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Local);

        void Close([In, Optional, MarshalAs(UnmanagedType.Struct)] object SaveChanges, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Filename, [In, Optional, MarshalAs(UnmanagedType.Struct)] object RouteWorkbook);
    }
}
