/*
 * A lock over a caller-given buffer whose only addition to SharedBitmapLockBase is a stored
 * PixelFormat, reported by the PixelFormat override. The owner, size, pointer, stride and byte
 * size all go to the base class.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

internal sealed class SharedBitmapLock
    : SharedBitmapLockBase
{
    private readonly PixelFormat pixelFormat;

    public unsafe SharedBitmapLock(IObjectRef owner, int width, int height, void* pBuffer, int stride, nuint bufferSize, in PixelFormat pixelFormat)
        : this(owner, new SizeInt32(width, height), pBuffer, stride, bufferSize, in pixelFormat)
    {
        this.pixelFormat = pixelFormat;
    }

    public unsafe SharedBitmapLock(IObjectRef owner, SizeInt32 size, void* pBuffer, int stride, nuint bufferSize, in PixelFormat pixelFormat)
        : base(owner, size, pBuffer, stride, bufferSize)
    {
        this.pixelFormat = pixelFormat;
    }

    public override PixelFormat PixelFormat => this.pixelFormat;
}
