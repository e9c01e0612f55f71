using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;

namespace PaintDotNet.FileTypes;

/// <summary>
/// A lock on the pixels of a file-type bitmap; the buffer stays valid until it is disposed.
/// </summary>
public interface IFileTypeBitmapLock
    : IBitmapLock,
      IObjectRef,
      IInternalImpl
{
}
