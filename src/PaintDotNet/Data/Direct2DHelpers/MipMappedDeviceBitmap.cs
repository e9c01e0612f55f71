/*
 * Sets up a mip chain for a device bitmap: the constructor checks that the source has a
 * BitmapSource, freezes it, and sizes a pooled list with one slot per mip level, placing the
 * frozen source at level 0. GetMipMapSize works out the pixel size of any level from the level-0
 * size.
 */
using System;
using System.Numerics;
using System.Runtime.CompilerServices;
using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;
using PaintDotNet.Threading;
using PaintDotNet.UI.Media;

namespace PaintDotNet.Data.Direct2DHelpers
{
    internal sealed class MipMappedDeviceBitmap
    {
        private readonly DeviceBitmap source;
        private readonly PooledArrayList<DeviceBitmap> mipMaps;
        private readonly Win32CriticalSection sync;

        public MipMappedDeviceBitmap(DeviceBitmap source)
        {
            Validate.IsNotNull(source.BitmapSource, "source.BitmapSource");
            this.source = source.ToFrozen();
            // Level count is one more than the larger log2 (rounded up) of width and height. For
            // example, 100x60 gives 7 and 6, so there are 8 levels.
            var topMipLevel = Int32Util.Log2RoundUp(source.PixelSize.Width);
            var leftMipLevel = Int32Util.Log2RoundUp(source.PixelSize.Height);
            var mipLevelCount = 1 + Math.Max(topMipLevel, leftMipLevel);
            this.mipMaps = PooledArrayList<DeviceBitmap>.Get();
            this.mipMaps.Count = mipLevelCount;
            this.mipMaps[0] = this.source;
            this.sync = new();
        }

        private static SizeInt32 GetMipMapSize(SizeInt32 size, int mipLevel)
        {
            if (mipLevel == 0) {
                return size;
            }

            SizeDouble exactResult = new SizeDouble(
                size.Width / (double)(1 << mipLevel),
                size.Height / (double)(1 << mipLevel));

            SizeInt32 ceilingResult = new SizeInt32(
                (int)Math.Ceiling(exactResult.Width),
                (int)Math.Ceiling(exactResult.Height));

            // The ceiling is nudged by one whenever its parity differs from the source
            // dimension's. For example, width 100 at level 2 gives 25, which becomes 26; width 7
            // at level 1 gives 4, which becomes 5.
            return new SizeInt32(
                ceilingResult.Width + ((size.Width & 1) ^ (ceilingResult.Width & 1)),
                ceilingResult.Height + ((size.Height & 1) ^ (ceilingResult.Height & 1)));
        }
    }
}
