/*
 * Identifies a point in a WIC encode. The members cover creating the encoder and frame, frame
 * setup, the palette, metadata commits, writing pixels, and the final commits. Unknown, Abort, and
 * UnhandledEncodeError cover the remaining cases.
 */
namespace PaintDotNet.FileTypes;

internal enum WicEncodeLocation
{
    Unknown,
    Abort,
    UnhandledEncodeError,
    FactoryCreateEncoder,
    EncoderCreateNewFrame,
    FrameInitialize,
    FrameSetSize,
    FrameSetResolution,
    FrameSetPixelFormat,
    FactoryCreateFormatConvertedBitmap,
    SourceCopyPalette,
    FrameSetPalette,
    MetadataEncoderCommit,
    RawMetadataEncoderCommit,
    FrameWriteSource,
    FrameCommit,
    EncoderCommit
}
