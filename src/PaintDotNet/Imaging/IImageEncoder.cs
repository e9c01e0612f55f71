using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Imaging;

#pragma warning disable CA2231 // Overload operator equals on overriding value type Equals

/// <summary>
/// Defines the interface for an image encoder object.
/// </summary>
[NativeInterface<IWICImageEncoder>]
public unsafe interface IImageEncoder
    : IObjectRef,
      IDisposable,
      IIsDisposed,
      IInternalImpl
{
    /// <summary>
    /// Encodes the device image as the main pixels of a frame obtained from a bitmap encoder.
    /// </summary>
    void WriteFrame(IDeviceImage image, IBitmapFrameEncode frameEncode, in ImageParameters? imageParameters = null);

    /// <summary>
    /// Takes the same input, but stores the result as that frame's thumbnail. WriteThumbnail writes
    /// a thumbnail for the whole container instead.
    /// </summary>
    void WriteFrameThumbnail(IDeviceImage image, IBitmapFrameEncode frameEncode, in ImageParameters? imageParameters = null);

    /// <summary>
    /// Writes the image as a thumbnail.
    /// </summary>
    /// <param name="image">The image to write.</param>
    /// <param name="encoder">The encoder to write the image to.</param>
    /// <param name="imageParameters">Optional. The parameters for encoding the image.</param>
    void WriteThumbnail(IDeviceImage image, IBitmapEncoder encoder, in ImageParameters? imageParameters = null);
}
