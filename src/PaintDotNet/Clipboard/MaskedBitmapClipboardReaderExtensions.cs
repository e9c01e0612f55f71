/*
 * Adds a helper that reads the masked bitmap on the clipboard only to learn its size, returning
 * null instead of failing when there is no data or reading goes wrong.
 */
using System;
using System.Buffers.Binary;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Imaging;
using PaintDotNet.Collections;
using PaintDotNet.Data;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using static TerraFX.Interop.Windows.Windows;
using WG2D = Windows.Graphics.DirectX.Direct3D11;

namespace PaintDotNet.Clipboard
{
    internal static class MaskedBitmapClipboardReaderExtensions
    {
        /// <summary>
        /// The size comes from the integer bound of the mask geometry's bounds, not from the
        /// bitmap's pixels, and the bitmap is disposed right afterwards. Exceptions that
        /// IsCriticalNonOomException flags are rethrown, and any other exception yields null.
        /// </summary>
        public static SizeInt32? TryGetImageSize(this IClipboardReader<IMaskedBitmap> reader)
        {
            try
            {
                using (var maskedBitmap = reader.MaybeGetData())
                {
                    if (maskedBitmap is not null)
                    {
                        var bounds = maskedBitmap.MaskGeometry.Bounds;
                        var bounds32 = bounds.Int32Bound;
                        return bounds32.Size;
                    }
                }
            }
            catch (Exception ex)
            {
                if (ex.IsCriticalNonOomException())
                {
                    throw;
                }
            }

            return null;
        }
    }
}
