/*
 * Converts an object reference into a CsWinRT projection of type T. It reads the COM IUnknown
 * pointer from an IComObjectRef view of the reference and hands that pointer to
 * MarshalInspectable.
 */
using PaintDotNet.ComponentModel;
using System;
using TerraFX.Interop.Windows;
using WinRT;

namespace PaintDotNet.Interop
{
    internal static class WinRTObject
    {
        public static unsafe T FromObjectRef<T>(IObjectRef objectRef)
            where T : IWinRTObject
        {
            using var comObjectRef = objectRef.CastOrCreateRefUnsafe<IComObjectRef>();
            ComPtr<IUnknown> pObject = default;

            try
            {
                comObjectRef.Ref.GetInterface(&pObject);
                return MarshalInspectable<T>.FromAbi((nint)pObject.Get());
            }
            finally
            {
                // Releases the local pointer even when marshaling throws.
                pObject.Dispose();
            }
        }
    }
}
