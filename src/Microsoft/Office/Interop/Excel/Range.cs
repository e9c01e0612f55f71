/*
 * Declares a late-bound Excel range interface that offers only value access, a two-argument
 * default indexer and number-format access, and it can be enumerated through IEnumerable.
 * get_Value and set_Value share DispId 6, so they act as the getter and setter of one property.
 * They are written as methods so the optional data-type argument can be passed. All values cross
 * as VARIANTs (UnmanagedType.Struct).
 */
namespace Microsoft.Office.Interop.Excel
{
    using System.Collections;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeIdentifier, Guid("00020846-0000-0000-C000-000000000046")]
    public interface Range : IEnumerable
    {
        /// <summary>
        ///调用低级别的COM方法
        /// </summary>
        /// <param name="RangeValueDataType"></param>
        /// <returns></returns>
        [DispId(6), SpecialName, MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.Struct)]
        object get_Value([In, MarshalAs(UnmanagedType.Struct), Optional] object RangeValueDataType);
        /// <summary>
        /// This has the same DispId as get_Value: the first argument is the optional data type and
        /// p1 carries the value to write.
        /// </summary>
        [DispId(6), SpecialName, MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void set_Value([In, Optional, MarshalAs(UnmanagedType.Struct)] object RangeValueDataType, [In, Optional, MarshalAs(UnmanagedType.Struct)] object p1);

        /// <summary>
        /// DispId 0 makes this the default member, so range[row, column] calls Excel's default
        /// property, and IndexerName gives the indexer the name _Default.
        /// </summary>
        [IndexerName("_Default"), DispId(0)]
        object this[[In, MarshalAs(UnmanagedType.Struct), Optional] object RowIndex, [MarshalAs(UnmanagedType.Struct), Optional, In] object ColumnIndex] { [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.Struct)] get; [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)][param: In, MarshalAs(UnmanagedType.Struct), Optional] set; }

        /// <summary>
        /// This is typed as object (a VARIANT) rather than string, so callers must convert the
        /// value they read.
        /// </summary>
        [DispId(0xc1)]
        object NumberFormat { [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.Struct)] get; [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)][param: In, MarshalAs(UnmanagedType.Struct)] set; }
    }
}
