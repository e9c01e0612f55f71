namespace PaintDotNet.Native.LibJpeg;

/// <summary>
/// The source of a decompression (installed by <see cref="LibJpegMethods.SetSourceFn"/>): fills the
/// buffer with the next bytes of the JPEG stream and returns how many it wrote, from 0 to the
/// buffer's length.
/// </summary>
internal delegate int LibJpegReadCallback(ExtentPtr<byte> buffer);
