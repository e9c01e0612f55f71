namespace PaintDotNet.Imaging;

/// <summary>
/// Where BitmapLockBufferSizeUInt64ToUInt32Transform points a plugin's reads of IBitmapLock.BufferSize:
/// plugins built when it was a 32-bit count read it as uint32.
/// </summary>
internal static class BitmapLockDetours
{
    public static uint GetBufferSizeUInt32(IBitmapLock bitmapLock)
    {
        ArgumentNullException.ThrowIfNull(bitmapLock);
        return checked((uint)bitmapLock.BufferSize);
    }
}
