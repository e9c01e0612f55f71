using PaintDotNet.Runtime;
using System.Runtime.InteropServices;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Native
{
    partial class NativeLibraryContext
    {
        /// <summary>
        /// Hands the callback to the native library: a Normal GCHandle to it goes to installFn as
        /// the user data pointer, which the native side gives back to the I/O entry point. On
        /// success the context keeps that handle (returning any previous one to the pool) until it
        /// is disposed, so the callback stays alive while the library may call it; on failure the
        /// handle goes back to the pool at once.
        /// </summary>
        internal unsafe HRESULT InstallCallback<TCallback>(
            TCallback callback,
            nint structPtr,
            delegate*<nint, void*, HRESULT> installFn)
            where TCallback : class
        {
            GCHandle newHandle = GCHandlePool.Shared.Rent(callback, GCHandleType.Normal);
            HRESULT hr = installFn(structPtr, (void*)GCHandle.ToIntPtr(newHandle));
            if (hr.FAILED)
            {
                GCHandlePool.Shared.Return(ref newHandle, GCHandleType.Normal);
                return hr;
            }

            GCHandlePool.Shared.Return(ref this.callbackGCHandle, GCHandleType.Normal);
            this.callbackGCHandle = newHandle;
            return hr;
        }
    }
}
