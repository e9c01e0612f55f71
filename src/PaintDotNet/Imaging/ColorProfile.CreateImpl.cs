using PaintDotNet.Rendering;
using PaintDotNet.Wcs;
using System;
using System.Collections.Generic;

namespace PaintDotNet.Imaging;

internal sealed partial class ColorProfile
{
    /// <summary>
    /// Builds a profile over an opened ICC handle, which it takes over: the bytes are read back
    /// from the handle (they differ from the source bytes when a WCS profile was converted to
    /// ICC), and the flags, element tags and colorant matrix are read from its elements. The WIC
    /// color context is made here from those bytes; a profile that WIC cannot take gets none,
    /// and its WIC flags stay clear. Direct2D makes a custom color context from any profile that
    /// passed validation; its color management works on RGBA pixels, so it transforms only from
    /// and to RGB profiles of a device or color-space class (not links, abstract or named ones).
    /// </summary>
    private static ColorProfile CreateImpl(SafeWcsProfileHandle hwcsProfile)
    {
        try
        {
            byte[] profileBytes = hwcsProfile.GetColorProfileBytes();
            IReadOnlyList<IccElementTag> elementTags = hwcsProfile.GetColorProfileElementTags();

            // the handle was opened and passed strict validation in CreateIccWcsProfileHandle
            ColorProfileFlags flags = ColorProfileFlags.WcsCanOpenProfile | ColorProfileFlags.WcsIsValidProfile;
            if (ColorProfile.IsLinear(hwcsProfile))
            {
                flags |= ColorProfileFlags.IsLinear;
            }

            Matrix4x4Double? matrix = null;
            if (hwcsProfile.TryGetColorProfileElement(IccElementTag.BlueColorant, out byte[]? bXYZ)
                && hwcsProfile.TryGetColorProfileElement(IccElementTag.GreenColorant, out byte[]? gXYZ)
                && hwcsProfile.TryGetColorProfileElement(IccElementTag.RedColorant, out byte[]? rXYZ)
                && bXYZ.Length >= 20 && gXYZ.Length >= 20 && rXYZ.Length >= 20
                && ColorProfile.TryGetMatrix(bXYZ, gXYZ, rXYZ, out Matrix4x4Double colorantMatrix))
            {
                matrix = colorantMatrix;
                flags |= ColorProfileFlags.MatrixColumnVectorsCalculated;
            }

            if (elementTags.Contains(IccElementTag.mediaWhitePointTag))
            {
                flags |= ColorProfileFlags.MediaWhitePointTagPresent;
            }

            flags |= ColorProfileFlags.Direct2DCanCreateColorContext;
            WcsProfileHeader header = hwcsProfile.GetColorProfileHeader();
            if (header.DataColorSpace == WcsColorSpace.RGB
                && header.Class is WcsClass.Scanner or WcsClass.Monitor or WcsClass.Printer or WcsClass.ColorSpace)
            {
                flags |= ColorProfileFlags.Direct2DCanColorTransformFrom | ColorProfileFlags.Direct2DCanColorTransformTo;
            }

            IColorContext? colorContext = null;
            try
            {
                colorContext = ImagingFactory.Instance.CreateColorContext(profileBytes);
                flags |= ColorProfileFlags.WicCanCreateColorContext;

                PixelFormat sourceFormat = header.DataColorSpace == WcsColorSpace.CMYK
                    ? PixelFormats.Cmyk32
                    : PixelFormats.Bgra32;
                if (ColorProfile.CanWicColorConvertFrom(colorContext, sourceFormat))
                {
                    flags |= ColorProfileFlags.WicCanColorTransformFrom;
                }

                if (ColorProfile.CanWicColorConvertTo(colorContext, PixelFormats.Bgra32))
                {
                    flags |= ColorProfileFlags.WicCanColorTransformTo;
                }
            }
            catch (Exception ex) when (!ex.IsCriticalException())
            {
            }

            try
            {
                // the constructor adds its own reference to the color context
                return new ColorProfile(flags, profileBytes, hwcsProfile, colorContext, elementTags, matrix);
            }
            finally
            {
                colorContext?.Dispose();
            }
        }
        catch
        {
            hwcsProfile.Dispose();
            throw;
        }
    }
}
