/*
 * Creates a DirectComposition device, optionally tied to a Direct2D or DXGI rendering device, and
 * returns it as a managed reference. The public overloads only cast their argument and call one
 * private method. That method gets a native IUnknown pointer, calls the native factory and
 * releases its temporary pointers even if a step throws.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Direct2D1;
using PaintDotNet.Dxgi;
using PaintDotNet.Interop;
using System;
using System.Runtime.InteropServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.DirectComposition
{
    internal static unsafe class DComposition
    {
        /// <summary>
        /// Loads from System32 only; NativeLibrary.Load throws if the library is not found there.
        /// </summary>
        private static readonly nint hDCompDLL = NativeLibrary.Load("dcomp.dll", typeof(DComposition).Assembly, DllImportSearchPath.System32);

        public static ICompositionDevice3 CreateDevice(IDevice renderingDevice)
        {
            // The cast to IObjectRef picks the private overload; without it this call would
            // resolve to itself.
            return CreateDevice((IObjectRef)renderingDevice);
        }

        public static ICompositionDevice3 CreateDevice(IDxgiDevice renderingDevice)
        {
            return CreateDevice((IObjectRef)renderingDevice);
        }

        public static ICompositionDevice3 CreateDevice()
        {
            return CreateDevice((IObjectRef?)null);
        }

        private static ICompositionDevice3 CreateDevice(IObjectRef? renderingDevice)
        {
            using var systrace = Systrace.BeginEvent($"{nameof(DComposition)}::{nameof(CreateDevice)}");
            // Declared outside try so the finally releases it even when a later call throws.
            ComPtr<IUnknown> spRenderingDevice = default;
            try
            {
                ComObject.GetIUnknown<IUnknown>(renderingDevice, &spRenderingDevice)
                    .ThrowOnError();
                using ComPtr<IUnknown> spDevice = default;
                DirectX.DCompositionCreateDevice3(
                    spRenderingDevice,
                    IDCompositionDevice.__uuidof(),
                    (void**)spDevice.GetAddressOf())
                    .ThrowOnError();
                return ComObjectRef.CreateRef<ICompositionDevice3>(spDevice.Get()).NotNull();
            }
            finally
            {
                spRenderingDevice.Dispose();
            }
        }
    }
}
