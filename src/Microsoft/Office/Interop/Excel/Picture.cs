/*
 * Declares an Excel picture interface reached through IDispatch. It exposes the picture's name,
 * its size and position, and the cells under its top-left and bottom-right corners. Every member
 * is bound by its DispId, so calls go through late-bound dispatch and those numbers must match the
 * ones Excel uses. Member order does not pick the dispatch slot.
 */
namespace Microsoft.Office.Interop.Excel
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// TypeIdentifier with ComImport makes this a local type that is equivalent to the interop
    /// interface with the same Guid, so the Guid must stay unchanged.
    /// </summary>
    [TypeIdentifier, ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("000208A6-0000-0000-C000-000000000046")]
    public interface Picture
    {
        [DispId(615)]
        Microsoft.Office.Interop.Excel.Range BottomRightCell { [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.Interface)] get; }

        [DispId(0x7b)]
        double Height { [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] set; }

        [DispId(110)]
        string Name { [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)][param: MarshalAs(UnmanagedType.BStr), In] set; }

        [DispId(0x7f)]
        double Left { [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] set; }

        [DispId(0x7e)]
        double Top { [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] set; }

        [DispId(620)]
        Microsoft.Office.Interop.Excel.Range TopLeftCell { [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.Interface)] get; }

        [DispId(0x7a)]
        double Width { [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] set; }
    }
}
