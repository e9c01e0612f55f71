using System.Collections.Generic;
using System.IO;
using System;

namespace PaintDotNet.Imaging;

/// <summary>
/// Forwarding wrapper for an IBitmapEncoderInfo. Besides its own members, it exposes the codec and
/// component properties by reading them through IBitmapCodecInfo and IImagingComponentInfo casts of
/// the wrapped object.
/// </summary>
public interface IBitmapEncoderInfo
    : IBitmapCodecInfo, IImagingComponentInfo, IInternalImpl
{
    IBitmapEncoder CreateInstance();

    IBitmapEncoder CreateInstance(Stream stream);
}
