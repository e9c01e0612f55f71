/*
 * Chooses a device context handler for a render target: a WARP handler when rendering must stay in
 * software, otherwise a Direct3D handler. Software rendering is chosen when hardware is disallowed
 * or the preferred adapter reports itself as software, and is then overridden by an unsupported
 * target pixel format or a managed backend factory.
 */
using System;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1.Interop;
using PaintDotNet.Direct3D11;
using PaintDotNet.Direct3D11.Interop;
using PaintDotNet.Dxgi;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1
{
    internal static class DeviceContextHandler
    {
        public static IDeviceContextHandler Create(
            IDirect2DFactory direct2DFactory,
            SizeInt32 targetSize,
            IDeviceContextParameters parameters)
        {
            bool softwareRenderOnly  = !parameters.AllowHardwareDevice;

            if (!softwareRenderOnly && parameters.PreferredHardwareAdapter is not null)
            {
                using var dxgiAdapter = parameters.PreferredHardwareAdapter.TryCastOrCreateRefUnsafe<IDxgiAdapter1>();

                // If the adapter can't be cast to IDxgiAdapter1, Ref is null and hardware
                // rendering stays selected.
                if (dxgiAdapter.Ref is not null
                    && dxgiAdapter.Ref.Description.Flags.HasFlag(DxgiAdapterFlags.Software))
                {
                    softwareRenderOnly = true;
                }
            }

            if (softwareRenderOnly)
            {
                var format = parameters.TargetPixelFormat.GetPixelFormat();

                // A target format that PixelFormats rejects sends even a software-only request to
                // the Direct3D handler.
                if (!PixelFormats.IsSupported(in format))
                {
                    softwareRenderOnly = false;
                }
            }

            // This check comes last, so a managed backend factory always gets the Direct3D
            // handler.
            if (Direct2DBackend.IsManagedBackendObject(direct2DFactory))
            {
                softwareRenderOnly = false;
            }

            if (softwareRenderOnly)
            {
                return new WarpDeviceContextHandler(direct2DFactory, targetSize, parameters);
            }
            else
            {
                return new D3DDeviceContextHandler(direct2DFactory, targetSize, parameters);
            }
        }
    }
}
