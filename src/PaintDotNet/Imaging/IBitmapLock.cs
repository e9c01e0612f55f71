using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

/// <summary>
/// Represents an area of pixel data in an <see cref="IBitmap">IBitmap</see>
/// that is marked for either reading, writing, or reading and writing.
/// </summary>
/// <remarks>
/// <see cref="IBitmapLock"/> objects are intended to be owned by a
/// <see langword="using"/> statement. They should not be stored as fields
/// on a longer-living object This helps to ensure that you have properly
/// and promptly disposed of your lock once you are done using it.
/// </remarks>
public interface IBitmapLock
    : IObjectRef
{
    unsafe void* Buffer { get; }

    nuint BufferSize { get; }

    int BufferStride { get; }

    PixelFormat PixelFormat { get; }

    SizeInt32 Size { get; }
}
