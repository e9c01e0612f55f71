namespace Microsoft.Office.Interop.Excel
{
    using System.Collections;
    using System.Runtime.InteropServices;
    using Microsoft.Office.Core;

    [ComImport, TypeIdentifier, Guid("0002443A-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Shapes : IEnumerable
    {
        /// <summary>A picture from a file, placed at Left, Top with Width, Height in points; returns the new shape.</summary>
        [return: MarshalAs(UnmanagedType.IDispatch)]
        dynamic AddPicture([In, MarshalAs(UnmanagedType.BStr)] string Filename, [In] MsoTriState LinkToFile, [In] MsoTriState SaveWithDocument, [In] float Left, [In] float Top, [In] float Width, [In] float Height);
    }
}
