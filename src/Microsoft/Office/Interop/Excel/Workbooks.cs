/*
 * Declares the workbook collection of the same embedded COM interop. It makes blank or
 * template-based workbooks, opens files, and can be walked with foreach through its IEnumerable
 * base. It is dispatch-only, so its members are reached through IDispatch rather than by vtable
 * slot.
 */
namespace Microsoft.Office.Interop.Excel
{
    using System.Collections;
    using System.Runtime.InteropServices;

    [ComImport, TypeIdentifier, Guid("000208DB-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Workbooks : IEnumerable
    {
        /// <summary>A new workbook: Template is a file to base it on, an XlWBATemplate, or missing for a blank one.</summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        Workbook Add([In, Optional, MarshalAs(UnmanagedType.Struct)] object Template);

        /// <summary>
        /// Filename is the one required argument and goes as a BSTR. All other options are VARIANTs
        /// that may be omitted, in which case the opened workbook keeps its defaults.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        Workbook Open([In, MarshalAs(UnmanagedType.BStr)] string Filename, [In, Optional, MarshalAs(UnmanagedType.Struct)] object UpdateLinks, [In, Optional, MarshalAs(UnmanagedType.Struct)] object ReadOnly, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Format, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Password, [In, Optional, MarshalAs(UnmanagedType.Struct)] object WriteResPassword, [In, Optional, MarshalAs(UnmanagedType.Struct)] object IgnoreReadOnlyRecommended, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Origin, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Delimiter, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Editable, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Notify, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Converter, [In, Optional, MarshalAs(UnmanagedType.Struct)] object AddToMru, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Local, [In, Optional, MarshalAs(UnmanagedType.Struct)] object CorruptLoad);
    }
}
