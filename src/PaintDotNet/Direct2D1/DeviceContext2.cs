/*
 * Wraps an IDeviceContext and keeps the bitmap image precision and the color context in its own
 * fields rather than passing them to the wrapped context. It holds its own reference to the color
 * context: the getter hands out a new reference, the setter swaps references, and Dispose frees
 * the held one before the base wrapper is disposed.
 */
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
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

internal class DeviceContext2
    : DeviceContextWrapper,
      IDeviceContext2
{
    private BufferPrecision bitmapImagePrecision;
    private IDeviceColorContext? colorContext;

    public DeviceContext2(IDeviceContext deviceContext)
        : base(deviceContext)
    {
    }

    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref this.colorContext, disposing);

        base.Dispose(disposing);
    }

    public virtual BufferPrecision BitmapImagePrecision
    {
        get => bitmapImagePrecision;
        set => bitmapImagePrecision = value;
    }

    public virtual IDeviceColorContext? GetColorContext()
    {
        return this.colorContext?.CreateRef();
    }

    public virtual void SetColorContext(IDeviceColorContext? colorContext)
    {
        // Setting a context whose innermost object is the one already held does nothing; otherwise
        // the old reference is freed and a new one, or null, is stored.
        if (!ObjectRefExtensions.InnermostRefEquals(colorContext, this.colorContext))
        {
            DisposableUtil.Free(ref this.colorContext);
            this.colorContext = colorContext?.CreateRef();
        }
    }
}
