/*
 * A bitmap source of a given size with a stored offset, whose pixel type must be four bytes wide
 * like ColorBgr32.
 */
using System;
using System.Numerics;
using PaintDotNet.Numerics;
using PaintDotNet.Rendering;
using PaintDotNet.Threading;

namespace PaintDotNet.Imaging;

internal sealed partial class CheckersBitmapSource<TColorBgr32> : BitmapSourceBase<TColorBgr32>
    where TColorBgr32 : unmanaged, INaturalPixelInfo
{
    private readonly Point2Int32 offset;

    /// <summary>
    /// Runs once per closed pixel type; a wrong size surfaces as a TypeInitializationException on
    /// the first use of that type.
    /// </summary>
    static unsafe CheckersBitmapSource()
    {
        if (sizeof(TColorBgr32) != sizeof(ColorBgr32))
        {
            throw new ArgumentException($"sizeof({typeof(TColorBgr32).FullName}) != 4");
        }
    }

    public CheckersBitmapSource(
        SizeInt32 size,
        Point2Int32 offset)
        : base(size)
    {
        this.offset = offset;
    }
}
