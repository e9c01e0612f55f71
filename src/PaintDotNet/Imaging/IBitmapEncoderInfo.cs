/*
 * Extends the codec description with two ways to create an encoder: with no stream, or on a given
 * stream.
 */
using System.Collections.Generic;
using System.IO;
using System;

namespace PaintDotNet.Imaging;

// Members as forwarded by IBitmapEncoderInfoProxy.cs.
public interface IBitmapEncoderInfo
    : IBitmapCodecInfo, IImagingComponentInfo, IInternalImpl
{
    IBitmapEncoder CreateInstance();

    IBitmapEncoder CreateInstance(Stream stream);
}
