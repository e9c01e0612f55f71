#region Generated file: do not edit
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using PaintDotNet.Dxgi;
using PaintDotNet.Interop;
namespace PaintDotNet.Direct2D1
{
    internal partial struct CD2D1HwndRenderTargetCcw
        : IComCallableWrapper<IHwndDeviceContext>
    {
        [ModuleInitializer]
        internal static void Register()
        {
            ReadOnlySpan<Guid> iids =
            [
                typeof(TerraFX.Interop.DirectX.ID2D1RenderTarget).GUID,
                typeof(TerraFX.Interop.DirectX.ID2D1Resource).GUID,
            ];

            ComObject.RegisterCcwFactory<CD2D1HwndRenderTargetCcw, IHwndDeviceContext>(typeof(TerraFX.Interop.DirectX.ID2D1HwndRenderTarget).GUID, iids);
        }
    }
}
#endregion
