namespace PaintDotNet.Imaging
{
    internal unsafe sealed partial class UnsafeBitmapSource
    {
        // Set once by the constructor: the lowest-addressed row, the buffer's length from there,
        // the row pitch as a positive number, and whether logical row 0 is the last one in memory.
        private readonly byte* pSourceBuffer;
        private readonly nint sourceBufferLength;
        private readonly int sourceStride;
        private readonly bool isUpsideDown;
    }
}
