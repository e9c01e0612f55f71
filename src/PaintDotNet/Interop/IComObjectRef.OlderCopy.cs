/*
 * Internal contract for querying a COM object reference for another interface by IID.
 */
using System;
using System.Runtime.InteropServices;

namespace PaintDotNet.Interop
{
    internal interface IComObjectRef
    {
        bool TryQueryInterfaceNative(Guid iid, out SafeIUnknownRef? newIUnknownRef);
    }
}
