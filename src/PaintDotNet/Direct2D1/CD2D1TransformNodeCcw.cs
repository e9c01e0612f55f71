using System;
using System.Runtime.CompilerServices;
using PaintDotNet.Interop;
using PaintDotNet.Runtime;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Native callers see this struct as an ID2D1TransformNode whose calls go to the managed
/// ITransformNode it wraps. The wrappers of the derived transform interfaces share its helpers.
/// </summary>
[ComCallableWrapperImpl<ID2D1TransformNode, ITransformNode>]
internal unsafe partial struct CD2D1TransformNodeCcw
{
    public uint GetInputCount()
        => GetInputCountImpl<CD2D1TransformNodeCcw>(ref this);

    internal static uint GetInputCountImpl<TSelf>(ref TSelf self)
        where TSelf : unmanaged, IComGetObject<ITransformNode>
    {
        try
        {
            return checked((uint)self.GetObject().InputCount);
        }
        catch (Exception ex)
        {
            // GetInputCount returns the count itself, so a failure is kept for the managed side
            // and native code sees no inputs.
            ExceptionTunnel.SetException(ex);
            return 0;
        }
    }

    [ModuleInitializer]
    internal static void Register()
    {
        ComObject.RegisterCcwFactory<CD2D1TransformNodeCcw, ITransformNode>(__uuidof<ID2D1TransformNode>());
    }
}
