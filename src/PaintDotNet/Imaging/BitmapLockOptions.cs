using System;

namespace PaintDotNet.Imaging;

/// <summary>
/// States how the pixels of a bitmap lock will be used (the values of WIC's lock flags).
/// </summary>
[Flags]
public enum BitmapLockOptions
{
    /// <summary>The pixels are read.</summary>
    Read = 1,

    /// <summary>The pixels are written.</summary>
    Write = 2,

    /// <summary>The pixels are read and written.</summary>
    ReadWrite = Read | Write
}
