/*
 * Declares an IDispatch interface over a picture collection, where each call is routed by its
 * DispId number rather than by name or member order.
 */
namespace Microsoft.Office.Interop.Excel
{
    using System;
    using System.Collections;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// An IDispatch-only declaration with no vtable layout, so the order of members does not
    /// matter. Enumeration comes from IEnumerable.
    /// </summary>
    [TypeIdentifier, Guid("000208A7-0000-0000-C000-000000000046"), ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Pictures : IEnumerable
    {
        /// <summary>
        /// The result comes back as a VARIANT boxed into object.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x75)][return: MarshalAs(UnmanagedType.Struct)]
        object Delete();
        /// <summary>
        /// Returning dynamic means members used on the result are bound only at run time.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0xeb)][return: MarshalAs(UnmanagedType.Struct)]
        dynamic Select([In, Optional, MarshalAs(UnmanagedType.Struct)] object Replace);

        [DispId(0x76)]
        int Count { [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] get; }

        /// <summary>
        /// Index is passed as a VARIANT, and the element returns as an untyped IDispatch object
        /// that callers must cast.
        /// </summary>
        [DispId(170), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.IDispatch)]
        object Item([In, MarshalAs(UnmanagedType.Struct)] object Index);
    }
}
