/*
 * Wraps a Direct2D GDI interop render target behind IGdiInteropDeviceContext: GetDC hands out a
 * GDI device context as a raw handle, and ReleaseDC, forwarded through the interface, gives it
 * back, since Direct2D expects the two calls to be paired.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1.Proxies;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using System;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static PaintDotNet.Interop.HRESULTExtensions;
using static TerraFX.Interop.Windows.Windows;
using PaintDotNet.Direct2D;

namespace PaintDotNet.Direct2D1
{
    [ComObjectRefImpl<ID2D1GdiInteropRenderTarget>]
    internal partial class D2D1GdiInteropRenderTarget
        : ComObjectRef,
          IGdiInteropDeviceContext,
          IInternalImpl
    {
        public unsafe D2D1GdiInteropRenderTarget(ID2D1GdiInteropRenderTarget* pObject)
            : base((IUnknown*)(PID2D1GdiInteropRenderTarget)pObject)
        {
        }

        public unsafe nint GetDC(DCInitializeMode mode)
        {
            using var self = AcquireSelfHandle();

            // Starts as NULL; if the native GetDC fails, ThrowOnError throws before any handle is
            // returned.
            HDC hdc = HDC.NULL;

            // The managed mode is cast straight to D2D1_DC_INITIALIZE_MODE, so its numeric values
            // have to match the native enum.
            self.pD2D1GdiInteropRenderTarget->GetDC(
                (D2D1_DC_INITIALIZE_MODE)mode,
                &hdc)
                .ThrowOnError();

            return (nint)hdc;
        }

        void IGdiInteropDeviceContext.ReleaseDC(in RectInt32? update)
        {
            ReleaseDC(in update);
        }
    }
}
