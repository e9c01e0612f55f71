using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using System;
using System.Linq;

namespace PaintDotNet.Imaging;

/// <summary>
/// A lock over pixel memory that another object (the bitmap) owns: it holds a reference to the
/// owner until it is disposed, and frees nothing itself.
/// </summary>
internal abstract class SharedBitmapLockBase
    : RefTrackedObject,
      IBitmapLock
{
    private readonly SizeInt32 size;
    private unsafe void* pBuffer;
    private readonly int stride;
    private readonly nuint bufferSize;
    private IObjectRef? ownerRef;
    private PixelFormat? pixelFormat;

    protected unsafe SharedBitmapLockBase(IObjectRef owner, SizeInt32 size, void* pBuffer, int stride, nuint bufferSize)
    {
        ArgumentNullException.ThrowIfNull(owner);

        if (pBuffer == null)
        {
            throw new ArgumentNullException(nameof(pBuffer));
        }

        if (size.Width < 0 || size.Height < 0 || stride < 0)
        {
            throw new ArgumentOutOfRangeException(nameof(size), $"size {size.Width}x{size.Height} and stride {stride} must not be negative");
        }

        if (owner.TryCreateRef(typeof(IObjectRef), out IObjectRef? newRef) != true)
        {
            throw new ObjectDisposedException(owner.GetType().Name);
        }

        this.ownerRef = newRef;
        this.size = size;
        this.pBuffer = pBuffer;
        this.stride = stride;
        this.bufferSize = bufferSize;
    }

    /// <summary>
    /// The format of the locked pixels. A typed lock (one that implements
    /// <see cref="IBitmapLock{TPixel}"/>) reports its pixel type's format; others override this.
    /// </summary>
    public virtual PixelFormat PixelFormat
    {
        get
        {
            return this.pixelFormat ??= GetTypedPixelFormat();
        }
    }

    public SizeInt32 Size => this.size;

    public unsafe void* Buffer
    {
        get
        {
            VerifyNotDisposed();
            return this.pBuffer;
        }
    }

    public int BufferStride => this.stride;

    public nuint BufferSize => this.bufferSize;

    protected override unsafe void Dispose(bool disposing)
    {
        this.pBuffer = null;

        if (disposing)
        {
            DisposableUtil.Free(ref this.ownerRef);
        }

        base.Dispose(disposing);
    }

    private PixelFormat GetTypedPixelFormat()
    {
        Type? typedLock = GetType().GetInterfaces().FirstOrDefault(t => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(IBitmapLock<>));

        if (typedLock is null)
        {
            throw new NotSupportedException($"{GetType().Name} must override {nameof(PixelFormat)}");
        }

        IPixelInfo pixel = (IPixelInfo)Activator.CreateInstance(typedLock.GetGenericArguments()[0])!;
        return pixel.PixelFormat;
    }
}
