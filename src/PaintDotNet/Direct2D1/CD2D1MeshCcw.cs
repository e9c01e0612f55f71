/*
 * Exposes a managed device mesh as a native ID2D1Mesh: factory lookup goes through the shared
 * resource helper, and Open returns the managed mesh's tessellation sink as a native pointer.
 */
using System;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using HRESULT = TerraFX.Interop.Windows.HRESULT;

namespace PaintDotNet.Direct2D1;

[ComCallableWrapperImpl<ID2D1Mesh, IDeviceMesh>]
unsafe partial struct CD2D1MeshCcw
    : ID2D1Mesh.Interface
{
    public void GetFactory(ID2D1Factory** factory) => CD2D1ResourceCcw.GetFactoryImpl<CD2D1MeshCcw>(ref this, factory);

    public HRESULT Open(ID2D1TessellationSink** tessellationSink)
    {
        try
        {
            Validate.IsNotNull(tessellationSink);
            *tessellationSink = null;
            using var d2dTessellationSink = this.GetObject().Open();
            ComObject.GetIUnknown(d2dTessellationSink, tessellationSink).ThrowOnError();
            return S.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return (HRESULT)ex.HResult;
        }
    }
}
