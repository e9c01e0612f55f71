using System;

namespace PaintDotNet.Imaging;

/// <summary>
/// The typed form of <see cref="INaturalPixelInfo"/>, implemented by the pixel struct itself: a
/// whole number of bytes per pixel, equality, and the text form that Parse reads.
/// </summary>
public interface INaturalPixelInfo<TSelf>
    : INaturalPixelInfo,
      IEquatable<TSelf>,
      ISpanParsable<TSelf>
    where TSelf : unmanaged, INaturalPixelInfo<TSelf>
{
}
