/*
 * Defines a bitmap source over a four-byte pixel type, keeping its size in the base class and an
 * offset of its own.
 */
using System;
using PaintDotNet;
using PaintDotNet.Imaging;
using PaintDotNet.Memory;

namespace PaintDotNet.Rendering
{
    internal sealed class CheckersBitmapSource<TColorBgr32> : BitmapSourceBase<TColorBgr32>
        where TColorBgr32 : unmanaged, INaturalPixelInfo
    {
        private readonly Point2Int32 offset;

        static unsafe CheckersBitmapSource()
        {
            // Runs once for each TColorBgr32; a type of a different size makes type initialization
            // fail, so the first use of that type throws TypeInitializationException.
            if (sizeof(TColorBgr32) != sizeof(ColorBgr32))
            {
                throw new ArgumentException("sizeof(" + typeof(TColorBgr32).FullName + ") != 4");
            }
        }

        public CheckersBitmapSource(SizeInt32 size, Point2Int32 offset)
            : base(size)
        {
            this.offset = offset;
        }
    }
}
