/*
 * Exposes a managed IDirect2DResource to native callers as an ID2D1Resource COM object; GetFactory
 * returns the wrapped object's factory, and a module initializer registers the wrapper for the
 * ID2D1Resource IID.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using PaintDotNet.Runtime;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.DirectX.D2D1;
using static TerraFX.Interop.DirectX.D3D_FEATURE_LEVEL;
using static TerraFX.Interop.DirectX.DXGI_FORMAT;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct2D1;

[ComCallableWrapperImpl<ID2D1Resource, IDirect2DResource>]
internal unsafe partial struct CD2D1ResourceCcw
{
    public void GetFactory(ID2D1Factory** factory)
        => GetFactoryImpl<CD2D1ResourceCcw>(ref this, factory);

    /// <summary>
    /// Generic so any wrapper whose object exposes a Factory can share this logic.
    /// </summary>
    internal static void GetFactoryImpl<TSelf>(ref TSelf self, ID2D1Factory** factory)
        where TSelf : unmanaged, IComGetObject<IFactoryProperty>
    {
        try
        {
            Validate.IsNotNull(factory);
            (*factory) = default;

            ComObject.GetIUnknown(self.GetObject().Factory, factory).ThrowOnError();
        }
        catch (Exception ex)
        {
            // The native method returns void, so the exception is only recorded for later
            // retrieval, not reported.
            ExceptionTunnel.SetException(ex);
        }
    }

    [ModuleInitializer]
    internal static void Register()
    {
        ComObject.RegisterCcwFactory<CD2D1ResourceCcw, IDirect2DResource>(__uuidof<ID2D1Resource>());
    }
}
