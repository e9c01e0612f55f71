/*
 * Forwards the IDeviceContext2 members to a wrapped IDeviceContext2, and also passes the same
 * context to the base wrapper. The constructor takes its own reference to the context, which
 * subclasses reach through InnerRef and which Dispose frees before the base is disposed. All of
 * these members are virtual, so a subclass can override any one of them.
 */
using System.Diagnostics.CodeAnalysis;
using System.Numerics;
using System.Runtime.CompilerServices;
using CommunityToolkit.HighPerformance;
using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Dxgi;
using PaintDotNet.Effects;
using PaintDotNet.Imaging;
using PaintDotNet.Interop;
using PaintDotNet.IO;
using PaintDotNet.Memory;
using PaintDotNet.Rendering;
using PaintDotNet.RenderingInterop.Direct2DInterop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using DXGI_COLOR_SPACE_TYPE = PaintDotNet.RenderingInterop.DXGI_COLOR_SPACE_TYPE;

namespace PaintDotNet.Direct2D1;

internal class DeviceContext2Wrapper
    : DeviceContextWrapper,
      IDeviceContext2
{
    private IDeviceContext2 innerRef;

    public DeviceContext2Wrapper(IDeviceContext2 deviceContext)
        : base(deviceContext)
    {
        this.innerRef = deviceContext.CreateRef();
    }

    protected IDeviceContext2 InnerRef => this.innerRef;

    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref this.innerRef, disposing);
        base.Dispose(disposing);
    }

    public virtual BufferPrecision BitmapImagePrecision
    {
        get => innerRef.BitmapImagePrecision;
        set => innerRef.BitmapImagePrecision = value;
    }

    /// <summary>
    /// The result comes straight from the inner context, so who owns the returned reference follows
    /// that context's rules.
    /// </summary>
    public virtual IDeviceColorContext? GetColorContext()
    {
        return innerRef.GetColorContext();
    }

    public virtual void SetColorContext(IDeviceColorContext? colorContext)
    {
        innerRef.SetColorContext(colorContext);
    }
}
