/*
 * Wraps a native WIC image encoder COM pointer and exposes its three operations to managed
 * callers: writing an image as a frame, as a frame's thumbnail, or as the container-level
 * thumbnail. Each method unwraps the managed image and encoder arguments into raw COM pointers and
 * pins the optional parameters. It then calls the native method and releases the unwrapped
 * pointers in nested finally blocks. The HRESULT is checked through an ExceptionTunnel that exists
 * for the whole native call. The explicit interface members only forward to the public methods.
 */
using CommunityToolkit.HighPerformance;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Imaging.Interop;
using PaintDotNet.Imaging.Proxies;
using PaintDotNet.Interop;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using Windows = TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Imaging;

[ComObjectRefImpl<IWICImageEncoder>]
internal partial class WICImageEncoder
    : ComObjectRef,
      IImageEncoder
{
    public unsafe WICImageEncoder(IWICImageEncoder* pObject)
        : base((IUnknown*)pObject)
    {
    }

    public unsafe void WriteFrame(
        IDeviceImage image,
        IBitmapFrameEncode frameEncode,
        in ImageParameters? imageParameters = null)
    {
        // The handle stays held until the method returns, and self.pWICImageEncoder is read
        // through it.
        using var self = this.AcquireSelfHandle();

        // Starts as a null ComPtr, so the outer finally can dispose it even when GetIUnknown
        // throws before filling it.
        var image_d = default(ComPtr<ID2D1Image>);

        try
        {
            // GetIUnknown writes a reference into image_d that this method owns and must release,
            // and a failure stops here before the encoder is touched.
            var hr = image.GetIUnknown(&image_d);
            hr.ThrowOnError();

            var frameEncode_d = default(ComPtr<IWICBitmapFrameEncode>);

            try
            {
                hr = frameEncode.GetIUnknown(&frameEncode_d);
                hr.ThrowOnError();

                // With a null imageParameters this yields a null reference and therefore a null
                // pointer for the native call; otherwise it points at the caller's value without
                // copying it. The cast below assumes ImageParameters and WICImageParameters share
                // a layout.
                fixed (ImageParameters* imageParameters_p = &Unsafe.AsRef(in imageParameters).DangerousGetValueOrNullReference())
                {
                    using var exceptionTunnel = new ExceptionTunnel();

                    // The native call only borrows these pointers, and the ComPtrs keep ownership.
                    hr = self.pWICImageEncoder->WriteFrame(image_d.Get(), frameEncode_d.Get(), (WICImageParameters*)imageParameters_p);

                    exceptionTunnel.ThrowOnError(hr);
                }
            }
            finally
            {
                // Releases the encoder reference first, in reverse order of acquisition, and
                // image_d follows in the outer finally.
                frameEncode_d.Dispose();
            }
        }
        finally
        {
            image_d.Dispose();
        }
    }

    public unsafe void WriteFrameThumbnail(
        IDeviceImage image,
        IBitmapFrameEncode frameEncode,
        in ImageParameters? imageParameters = null)
    {
        // Same unwrap, pin, call and release sequence as WriteFrame, differing only in the native
        // method called.
        using var self = this.AcquireSelfHandle();

        var image_d = default(ComPtr<ID2D1Image>);

        try
        {
            var hr = image.GetIUnknown(&image_d);
            hr.ThrowOnError();

            var frameEncode_d = default(ComPtr<IWICBitmapFrameEncode>);

            try
            {
                hr = frameEncode.GetIUnknown(&frameEncode_d);
                hr.ThrowOnError();

                fixed (ImageParameters* imageParameters_p = &Unsafe.AsRef(in imageParameters).DangerousGetValueOrNullReference())
                {
                    using var exceptionTunnel = new ExceptionTunnel();

                    hr = self.pWICImageEncoder->WriteFrameThumbnail(image_d.Get(), frameEncode_d.Get(), (WICImageParameters*)imageParameters_p);

                    exceptionTunnel.ThrowOnError(hr);
                }
            }
            finally
            {
                frameEncode_d.Dispose();
            }
        }
        finally
        {
            image_d.Dispose();
        }
    }

    /// <summary>
    /// Takes the container encoder rather than a frame encoder, so the thumbnail is written for the
    /// whole file.
    /// </summary>
    public unsafe void WriteThumbnail(
        IDeviceImage image,
        IBitmapEncoder encoder,
        in ImageParameters? imageParameters = null)
    {
        using var self = this.AcquireSelfHandle();

        var image_d = default(ComPtr<ID2D1Image>);

        try
        {
            var hr = image.GetIUnknown(&image_d);
            hr.ThrowOnError();

            var encoder_d = default(ComPtr<IWICBitmapEncoder>);

            try
            {
                hr = encoder.GetIUnknown(&encoder_d);
                hr.ThrowOnError();

                fixed (ImageParameters* imageParameters_p = &Unsafe.AsRef(in imageParameters).DangerousGetValueOrNullReference())
                {
                    using var exceptionTunnel = new ExceptionTunnel();

                    hr = self.pWICImageEncoder->WriteThumbnail(image_d.Get(), encoder_d.Get(), (WICImageParameters*)imageParameters_p);

                    exceptionTunnel.ThrowOnError(hr);
                }
            }
            finally
            {
                encoder_d.Dispose();
            }
        }
        finally
        {
            image_d.Dispose();
        }
    }

    /// <summary>
    /// Passing with in forwards the caller's nullable by reference, so the pinned pointer still
    /// refers to the caller's storage.
    /// </summary>
    void IImageEncoder.WriteFrame(
        IDeviceImage image,
        IBitmapFrameEncode frameEncode,
        in ImageParameters? imageParameters)
    {
        this.WriteFrame(image, frameEncode, in imageParameters);
    }

    void IImageEncoder.WriteFrameThumbnail(
        IDeviceImage image,
        IBitmapFrameEncode frameEncode,
        in ImageParameters? imageParameters)
    {
        this.WriteFrameThumbnail(image, frameEncode, in imageParameters);
    }

    void IImageEncoder.WriteThumbnail(
        IDeviceImage image,
        IBitmapEncoder encoder,
        in ImageParameters? imageParameters)
    {
        this.WriteThumbnail(image, encoder, in imageParameters);
    }
}
