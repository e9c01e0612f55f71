/*
 * Builds an ICC-aware bitmap source for the first frame of a decoder. It picks the frame's
 * preferred color context and chooses a construction path by whether the frame's pixel format is
 * supported.
 */
using System;
using System.Collections.Generic;

namespace PaintDotNet.Imaging;

internal static class BitmapDecoderExtensions
{
    public static IIccBitmapSource GetIccBitmapSource(
        this IBitmapDecoder decoder)
    {
        var frame = decoder.Frames[0];
        IReadOnlyList<IColorContext> colorContexts;

        // A frame whose color contexts cannot be read is treated as having none, so decoding goes
        // on without a profile; critical exceptions still propagate.
        try
        {
            colorContexts = frame.ColorContexts;
        }
        catch (Exception ex)
        {
            if (ExceptionUtil.IsCriticalException(ex))
            {
                throw;
            }
            else
            {
                colorContexts = [];
            }
        }

        using (IColorContext? decColorContext = colorContexts.GetPreferredColorContext())
        {
            var decPixelFormat = frame.PixelFormat;
            IIccBitmapSource iccBitmapSource;

            // Unsupported pixel formats go through a color transformer to ColorBgra32; supported
            // ones are wrapped by IccBitmapSource.Create with the same color context.
            if (!PixelFormats.IsSupported(ref decPixelFormat))
            {
                iccBitmapSource = frame.CreateColorTransformer<ColorBgra32>(decColorContext);
            }
            else
            {
                iccBitmapSource = IccBitmapSource.Create(
                    frame,
                    decColorContext);
            }

            return iccBitmapSource;
        }
    }
}
