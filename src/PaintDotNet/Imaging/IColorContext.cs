using PaintDotNet.ComponentModel;
using System;

namespace PaintDotNet.Imaging;

/// <summary>
/// A colour context of the imaging factory: either an ICC profile (its bytes) or an EXIF colour
/// space. It starts uninitialized and is set once by one of the Initialize methods.
/// </summary>
public interface IColorContext
    : IObjectRef,
      IInternalImpl,
      IEquatable<IColorContext>
{
    ColorContextType Type { get; }

    /// <summary>
    /// Valid only when Type is ColorContextType.ExifColorSpace.
    /// </summary>
    ExifColorSpace ExifColorSpace { get; }

    internal ColorProfileBigHash? ProfileBytesBigHash { get; }

    /// <summary>
    /// The bytes of the ICC profile (for an EXIF colour space, the profile it stands for).
    /// </summary>
    ReadOnlyMemory<byte> GetProfileBytes();

    void InitializeFromExifColorSpace(ExifColorSpace exifColorSpace);

    void InitializeFromFilename(string filename);

    void InitializeFromMemory(ReadOnlySpan<byte> profileBytes);
}
