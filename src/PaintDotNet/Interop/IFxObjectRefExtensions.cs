/*
 * Turns a native IFxObjectRef back into the managed object it wraps. The native GetObject call
 * yields a GCHandle in IntPtr form, and the handle's Target is the object. GetObject throws on a
 * failing HRESULT, while TryGetObject returns the failure instead.
 */
using System.Runtime.InteropServices;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Interop
{
    internal static unsafe class IFxObjectRefExtensions
    {
        public static object? GetObject<TIFxObjectRef>(this ref TIFxObjectRef pfxObjectRef)
            where TIFxObjectRef : unmanaged, IFxObjectRef.Interface
        {
            void* pObject = null;
            // Throws through the HRESULT mapping before the pointer is ever read as a handle.
            pfxObjectRef.GetObject(&pObject).ThrowOnError();
            var gcHandle = GCHandle.FromIntPtr((nint)pObject);
            return gcHandle.Target;
        }

        public static HRESULT TryGetObject<TIFxObjectRef>(this ref TIFxObjectRef pfxObjectRef, out object? @object)
            where TIFxObjectRef : unmanaged, IFxObjectRef.Interface
        {
            void* pObject = null;
            HRESULT hr = pfxObjectRef.GetObject(&pObject);
            
            // On failure the caller gets null and the original failing code unchanged.
            if (hr.FAILED)
            {
                @object = null;
                return hr;
            }
            else
            {
                var gcHandle = GCHandle.FromIntPtr((nint)pObject);
                @object = gcHandle.Target;
                // Any success code is normalized, so a call that returned S_FALSE still yields
                // S_OK here.
                return HRESULT.S_OK;
            }
        }
    }
}
