namespace Microsoft.Office.Interop.Excel
{
    using System.Collections;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Items are worksheets or charts, so they come back late-bound (dynamic), as embedded
    /// interop types hand out VARIANT results.
    /// </summary>
    [ComImport, TypeIdentifier, Guid("000208D7-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Sheets : IEnumerable
    {
        int Count { get; }

        [IndexerName("_Default")]
        dynamic this[[In, MarshalAs(UnmanagedType.Struct)] object Index] { [return: MarshalAs(UnmanagedType.IDispatch)] get; }

        /// <summary>A new worksheet before or after the given sheet (the active one when both are missing).</summary>
        [return: MarshalAs(UnmanagedType.IDispatch)]
        dynamic Add([In, Optional, MarshalAs(UnmanagedType.Struct)] object Before, [In, Optional, MarshalAs(UnmanagedType.Struct)] object After, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Count, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Type);
    }
}
