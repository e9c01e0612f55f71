/*
 * Expands a one-bit-per-pixel stencil into an 8-bit alpha mask, writing 0xFF for each set bit and
 * 0 for each clear bit. Each stencil row is read as 32-bit segments, with pixel x at bit x & 31 of
 * segment x >> 5. Each destination row goes through three phases: single pixels up to the next
 * 32-pixel boundary, whole 32-pixel segments with 128-bit vectors, then single pixels for any
 * remainder.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using CommunityToolkit.HighPerformance;
using System.Runtime.Intrinsics;
using CommunityToolkit.HighPerformance.Helpers;
using PaintDotNet.Imaging;

namespace PaintDotNet.Rendering;

internal sealed unsafe class BitSurfaceToAlpha8Renderer<TBitSurface>
    : IRenderer<ColorAlpha8>
    where TBitSurface : IBitSurface
{
    private TBitSurface stencil;

    public BitSurfaceToAlpha8Renderer(TBitSurface stencil) 
    {
        this.stencil = stencil;
    }

    public int Width => this.stencil.Width;

    public int Height => this.stencil.Height;

    public void Render(
        RegionPtr<ColorAlpha8> dst,
        Point2Int32 renderOffset)
    {
        TBitSurface s = this.stencil;

        foreach (RegionRowPtr<ColorAlpha8> dstRow in dst.Rows)
        {
            var pDst = (byte*)dstRow.Ptr;
            // Destination rows are relative to the render offset, so the stencil row is shifted by
            // it.
            ReadOnlySpan<uint> segments = s.GetRowSegmentsSpan(dstRow.Y + renderOffset.Y);
            fixed (uint* pSegmentsBase = &segments.GetPinnableReference())
            {
                var x = renderOffset.X;
                var w = dst.Width;

                uint n;
                uint* pn;

                // Process leading non-vector-aligned entries
                n = *(pSegmentsBase + (x >> 5));
                // For example, with x = 37 the first segment is index 1, and this loop covers bits
                // 5 through 31, which is 27 pixels, unless the width runs out first. When x is
                // already aligned the loop is skipped.
                var x32Start = x & 31;
                for (var xm = x32Start; ((xm & 31) != 0) && (w > 0); --w, ++xm)
                {
                    *pDst = BitUtil.ToBitwiseMask8(BitHelper.HasFlag(n, xm));
                    pDst++;
                    x++;
                }

                // Process vectors
                pn = pSegmentsBase + (x >> 5);
                // After the leading loop, x is a multiple of 32 whenever w is still positive, so
                // each step consumes exactly one segment.
                while (w >= 32)
                {
                    // The segment lands in byte lanes 0 through 3, with lane 0 holding bits 0
                    // through 7.
                    Vector128<byte> v0 = Vector128.AsByte(Vector128.CreateScalar(*pn));
                    // Lanes 0 to 7 repeat byte 0 and lanes 8 to 15 repeat byte 1, so lane k can
                    // test bit k of the segment. The next line does the same for bytes 2 and 3,
                    // covering pixels 16 to 31.
                    Vector128<byte> v1 = Vector128.Shuffle(v0, Vector128.Create((byte)0, 0, 0, 0, 0, 0, 0, 0, 1, 1, 1, 1, 1, 1, 1, 1));
                    Vector128<byte> v2 = Vector128.Shuffle(v0, Vector128.Create((byte)2, 2, 2, 2, 2, 2, 2, 2, 3, 3, 3, 3, 3, 3, 3, 3));
                    // ANDing lane k with 1 << (k mod 8) isolates one bit per lane, so each lane is
                    // nonzero exactly when its pixel's bit is set.
                    Vector128<byte> w1 = Vector128.BitwiseAnd(v1, Vector128.Create(1, 2, 4, 8, 16, 32, 64, 128, 1, 2, 4, 8, 16, 32, 64, 128));
                    Vector128<byte> w2 = Vector128.BitwiseAnd(v2, Vector128.Create(1, 2, 4, 8, 16, 32, 64, 128, 1, 2, 4, 8, 16, 32, 64, 128));
                    // Negating the zero test turns each nonzero lane into 0xFF and each zero lane
                    // into 0.
                    var lo = ~Vector128.IsZero(w1);
                    var hi = ~Vector128.IsZero(w2);

                    Vector128.Store(lo, pDst);
                    Vector128.Store(hi, pDst + 16);

                    pDst += 32;
                    x += 32;
                    pn++;
                    w -= 32;
                }

                // Process trailing non-vector-aligned entries
                if (w > 0)
                {
                    // Fewer than 32 pixels remain and x is aligned, so one segment holds all of
                    // them.
                    n = *(pSegmentsBase + (x >> 5));
                    while (w > 0)
                    {
                        var xm = x & 31;
                        *pDst = BitUtil.ToBitwiseMask8(BitHelper.HasFlag(n, xm));
                        pDst++;
                        x++;
                        --w;
                    }
                }

            }
        }
    }
}
