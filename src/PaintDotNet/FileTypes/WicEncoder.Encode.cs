using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System;
using System.Collections.Generic;
using System.IO;

namespace PaintDotNet.FileTypes;

internal partial class WicEncoder
{
    /// <summary>
    /// Rows written per WriteSource call when writing progressively; progress is reported after
    /// each band.
    /// </summary>
    private const int progressiveBandHeight = 64;

    /// <summary>
    /// One encode attempt through the imaging codecs, in the steps WicEncodeLocation names (each
    /// failure is wrapped with its step): the encoder for the container (the preferred vendor's if
    /// it has one) writes one frame of the source's size and resolution. When the frame takes
    /// another pixel format than the source's, the source is converted to it; an indexed source's
    /// palette goes with it. The metadata transcoder's encoder writes the Exif, IPTC, XMP and
    /// custom items into the frame before it is committed; its raw encoder, if it has one, writes
    /// them into the finished file afterwards, from where the file began in the output.
    /// Progress is reported from progressPercentStart up to 100.
    /// </summary>
    private static void Encode(
        IBitmapSource source,
        Vector2Double dpi,
        IReadOnlyList<ExifPropertyItem>? exifPropertyItems,
        IReadOnlyList<IptcPropertyItem>? iptcPropertyItems,
        XmpPacket? xmpPacket,
        IReadOnlyList<CustomPropertyItem>? customPropertyItems,
        Stream output,
        ContainerFormat containerFormat,
        VendorID? preferredVendor,
        IReadOnlyList<KeyValuePair<PropertyBagKey, object?>>? encoderOptions,
        IMetadataTranscoder? metadataTranscoder,
        WriteSourceMode writeSourceMode,
        ProgressEventHandler? progressCallback,
        object? progressCallbackSender,
        double progressPercentStart)
    {
        long outputStart = output.Position;

        using IBitmapEncoder encoder = Try(
            WicEncodeLocation.FactoryCreateEncoder,
            () => ImagingFactory.Instance.CreateEncoder(output, in containerFormat, in preferredVendor));

        IPropertyBag2? frameOptions = null;
        using IBitmapFrameEncode frame = Try(
            WicEncodeLocation.EncoderCreateNewFrame,
            () => encoder.CreateNewFrame(out frameOptions));

        if (frameOptions is not null && encoderOptions is not null)
        {
            foreach (KeyValuePair<PropertyBagKey, object?> option in encoderOptions)
            {
                if (option.Value is not null)
                {
                    frameOptions.Set(option.Key, option.Value);
                }
            }
        }

        Try(WicEncodeLocation.FrameInitialize, () => frame.Initialize(frameOptions));
        Try(WicEncodeLocation.FrameSetSize, () => frame.SetSize(source.Size));
        Try(WicEncodeLocation.FrameSetResolution, () => frame.SetResolution(dpi));

        PixelFormat sourcePixelFormat = source.PixelFormat;
        PixelFormat actualPixelFormat = Try(
            WicEncodeLocation.FrameSetPixelFormat,
            () =>
            {
                frame.SetPixelFormat(in sourcePixelFormat, out PixelFormat actual);
                return actual;
            });

        IBitmapSource? convertedSource = null;
        try
        {
            IBitmapSource writeSource = source;
            if (actualPixelFormat != sourcePixelFormat)
            {
                convertedSource = Try(
                    WicEncodeLocation.FactoryCreateFormatConvertedBitmap,
                    () => ImagingFactory.Instance.CreateFormatConvertedBitmap(source, in actualPixelFormat));
                writeSource = convertedSource;
            }

            if (actualPixelFormat.GetInfoNoAddRef().NumericRepresentation == PixelFormatNumericRepresentation.Indexed)
            {
                IPalette palette = Try(WicEncodeLocation.SourceCopyPalette, () => writeSource.GetPalette());
                Try(WicEncodeLocation.FrameSetPalette, () => frame.SetPalette(palette));
            }

            if (metadataTranscoder is not null)
            {
                using IMetadataEncoder metadataEncoder = metadataTranscoder.CreateMetadataEncoder(encoder, frame);
                AddMetadata(metadataEncoder, exifPropertyItems, iptcPropertyItems, xmpPacket, customPropertyItems);
                Try(WicEncodeLocation.MetadataEncoderCommit, () => metadataEncoder.Commit());
            }

            SizeInt32 size = writeSource.Size;
            if (writeSourceMode == WriteSourceMode.AllAtOnce || size.Height <= progressiveBandHeight)
            {
                Try(WicEncodeLocation.FrameWriteSource, () => frame.WriteSource(writeSource));
                ReportProgress(progressCallback, progressCallbackSender, progressPercentStart, 1.0);
            }
            else
            {
                for (int y = 0; y < size.Height; y += progressiveBandHeight)
                {
                    RectInt32? band = new RectInt32(0, y, size.Width, Math.Min(progressiveBandHeight, size.Height - y));
                    Try(WicEncodeLocation.FrameWriteSource, () => frame.WriteSource(writeSource, in band));
                    ReportProgress(progressCallback, progressCallbackSender, progressPercentStart, (double)(y + band.Value.Height) / size.Height);
                }
            }
        }
        finally
        {
            convertedSource?.Dispose();
        }

        Try(WicEncodeLocation.FrameCommit, () => frame.Commit());
        Try(WicEncodeLocation.EncoderCommit, () => encoder.Commit());

        if (metadataTranscoder is not null)
        {
            output.Position = outputStart;
            using IMetadataEncoder? rawMetadataEncoder = metadataTranscoder.TryCreateRawMetadataEncoder(output);
            if (rawMetadataEncoder is not null)
            {
                AddMetadata(rawMetadataEncoder, exifPropertyItems, iptcPropertyItems, xmpPacket, customPropertyItems);
                Try(WicEncodeLocation.RawMetadataEncoderCommit, () => rawMetadataEncoder.Commit());
            }
        }
    }

    private static void AddMetadata(
        IMetadataEncoder metadataEncoder,
        IReadOnlyList<ExifPropertyItem>? exifPropertyItems,
        IReadOnlyList<IptcPropertyItem>? iptcPropertyItems,
        XmpPacket? xmpPacket,
        IReadOnlyList<CustomPropertyItem>? customPropertyItems)
    {
        foreach (ExifPropertyItem item in exifPropertyItems ?? [])
        {
            metadataEncoder.AddExifPropertyItem(item);
        }

        foreach (IptcPropertyItem item in iptcPropertyItems ?? [])
        {
            metadataEncoder.AddIptcPropertyItem(item);
        }

        if (xmpPacket is not null)
        {
            metadataEncoder.SetXmpPacket(xmpPacket);
        }

        foreach (CustomPropertyItem item in customPropertyItems ?? [])
        {
            metadataEncoder.AddCustomPropertyItem(item);
        }
    }

    /// <summary>
    /// fraction (0 to 1) of the pixels written maps onto the range from percentStart to 100.
    /// </summary>
    private static void ReportProgress(ProgressEventHandler? progressCallback, object? sender, double percentStart, double fraction)
    {
        progressCallback?.Invoke(sender, new ProgressEventArgs(percentStart + (100.0 - percentStart) * fraction));
    }
}
