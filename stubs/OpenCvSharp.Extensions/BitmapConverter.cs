// Stand-in for OpenCvSharp4.Extensions' BitmapConverter (the package is not served here):
// copies the pixels between a System.Drawing.Bitmap and an OpenCvSharp.Mat, row by row.
// 8 bpp indexed <-> CV_8UC1, 24 bpp RGB <-> CV_8UC3 (BGR), 32 bpp ARGB <-> CV_8UC4 (BGRA);
// other bitmap formats are drawn into a 32 bpp ARGB copy first.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace OpenCvSharp.Extensions;

public static class BitmapConverter
{
    public static Mat ToMat(this Bitmap src)
    {
        ArgumentNullException.ThrowIfNull(src);
        MatType type;
        switch (src.PixelFormat)
        {
            case PixelFormat.Format8bppIndexed: type = MatType.CV_8UC1; break;
            case PixelFormat.Format24bppRgb: type = MatType.CV_8UC3; break;
            case PixelFormat.Format32bppArgb:
            case PixelFormat.Format32bppPArgb:
            case PixelFormat.Format32bppRgb: type = MatType.CV_8UC4; break;
            // Formats without a case here, Format1bppIndexed among them, are redrawn into a 32 bpp
            // ARGB copy and come back as CV_8UC4, whereas OpenCvSharp turns a 1 bpp bitmap into a
            // CV_8UC1 Mat.
            default:
                using (Bitmap argb = new Bitmap(src.Width, src.Height, PixelFormat.Format32bppArgb))
                {
                    using (Graphics g = Graphics.FromImage(argb))
                    {
                        g.DrawImage(src, new Rectangle(0, 0, src.Width, src.Height));
                    }
                    return argb.ToMat();
                }
        }

        Mat dst = new Mat(src.Height, src.Width, type);
        ToMat(src, dst);
        return dst;
    }

    /// <summary>
    /// This stub never checks dst against src. OpenCvSharp throws when their sizes differ, but here
    /// each of src's rows is copied with dst's element size, whatever size and type dst has.
    /// </summary>
    public static void ToMat(this Bitmap src, Mat dst)
    {
        ArgumentNullException.ThrowIfNull(src);
        ArgumentNullException.ThrowIfNull(dst);
        int width = src.Width;
        int height = src.Height;
        BitmapData data = src.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, src.PixelFormat);
        try
        {
            int rowBytes = width * dst.ElemSize();
            byte[] row = new byte[rowBytes];
            for (int y = 0; y < height; y++)
            {
                Marshal.Copy(data.Scan0 + y * data.Stride, row, 0, rowBytes);
                Marshal.Copy(row, 0, dst.Ptr(y), rowBytes);
            }
        }
        finally
        {
            src.UnlockBits(data);
        }
    }

    public static Bitmap ToBitmap(this Mat src)
    {
        ArgumentNullException.ThrowIfNull(src);
        PixelFormat format = src.Channels() switch
        {
            1 => PixelFormat.Format8bppIndexed,
            3 => PixelFormat.Format24bppRgb,
            4 => PixelFormat.Format32bppArgb,
            int n => throw new ArgumentException($"Mat with {n} channels cannot be made into a Bitmap", nameof(src)),
        };
        return ToBitmap(src, format);
    }

    public static Bitmap ToBitmap(this Mat src, PixelFormat pf)
    {
        ArgumentNullException.ThrowIfNull(src);
        if (src.Depth() != MatType.CV_8U)
        {
            throw new ArgumentException("only 8-bit Mats can be made into a Bitmap", nameof(src));
        }

        Bitmap dst = new Bitmap(src.Width, src.Height, pf);
        if (pf == PixelFormat.Format8bppIndexed)
        {
            ColorPalette palette = dst.Palette;
            for (int i = 0; i < palette.Entries.Length; i++)
            {
                palette.Entries[i] = Color.FromArgb(i, i, i);
            }
            dst.Palette = palette;
        }

        BitmapData data = dst.LockBits(new Rectangle(0, 0, src.Width, src.Height), ImageLockMode.WriteOnly, pf);
        try
        {
            int height = src.Height;
            int rowBytes = src.Width * (int)src.ElemSize();
            byte[] row = new byte[rowBytes];
            for (int y = 0; y < height; y++)
            {
                Marshal.Copy(src.Ptr(y), row, 0, rowBytes);
                Marshal.Copy(row, 0, data.Scan0 + y * data.Stride, rowBytes);
            }
        }
        finally
        {
            dst.UnlockBits(data);
        }
        return dst;
    }
}
