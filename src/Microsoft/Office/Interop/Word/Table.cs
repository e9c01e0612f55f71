namespace Microsoft.Office.Interop.Word
{
    using System.Runtime.InteropServices;

    [ComImport, TypeIdentifier, Guid("00020951-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Table
    {
        /// <summary>The table's borders (OutsideLineStyle, InsideLineStyle take a WdLineStyle).</summary>
        dynamic Borders { [return: MarshalAs(UnmanagedType.IDispatch)] get; }

        /// <summary>The cell at Row, Column (from 1); its Range holds the text.</summary>
        [return: MarshalAs(UnmanagedType.IDispatch)]
        dynamic Cell([In] int Row, [In] int Column);
    }
}
