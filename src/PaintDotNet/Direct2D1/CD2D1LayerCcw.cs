/*
 * Wraps a managed IDeviceLayer as a native ID2D1Layer COM callable wrapper, forwarding calls to
 * the object from GetObject and routing exceptions to ExceptionTunnel instead of letting them
 * reach native callers.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using PaintDotNet.Windows;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct2D1;

[ComCallableWrapperImpl<ID2D1Layer, IDeviceLayer>]
internal partial struct CD2D1LayerCcw : ID2D1Layer.Interface
{
    public unsafe void GetFactory(ID2D1Factory** factory)
    {
        CD2D1ResourceCcw.GetFactoryImpl<CD2D1LayerCcw>(ref this, factory);
    }

    public D2D_SIZE_F GetSize()
    {
        try
        {
            return Unsafe.BitCast<SizeFloat, D2D_SIZE_F>(GetObject().Size);
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            // A failed call returns a 0 by 0 size, and the exception is kept only in
            // ExceptionTunnel.
            return default;
        }
    }

    /// <summary>
    /// Registration runs at module load and passes the ID2D1Resource IID alongside the ID2D1Layer
    /// IID.
    /// </summary>
    [ModuleInitializer]
    internal static void Register()
    {
        Guid iid = __uuidof<ID2D1Layer>();
        Guid resourceIid = __uuidof<ID2D1Resource>();
        ComObject.RegisterCcwFactory<CD2D1LayerCcw, IDeviceLayer>(iid, resourceIid);
    }
}
