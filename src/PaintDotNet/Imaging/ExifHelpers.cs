using System;

namespace PaintDotNet.Imaging;

internal static class ExifHelpers
{
    /// <summary>
    /// The format of the metadata block that holds a section's tags: the main directory is an IFD
    /// block, the others are the EXIF, GPS and interoperability blocks beneath it.
    /// </summary>
    public static MetadataFormat GetMetadataFormatForExifSection(ExifSection section)
    {
        return section switch
        {
            ExifSection.Image => MetadataFormats.Ifd,
            ExifSection.Photo => MetadataFormats.Exif,
            ExifSection.GpsInfo => MetadataFormats.Gps,
            ExifSection.Interop => MetadataFormats.Interop,
            ExifSection.Unknown => MetadataFormats.Unknown,
            _ => throw new ArgumentOutOfRangeException(nameof(section), section, null)
        };
    }

    /// <summary>
    /// The fraction closest to the value whose numerator and denominator both fit in 32 bits (its
    /// continued fraction, cut where the next term would not fit). A negative or NaN value gives
    /// 0/1, and one of 2^32 or more gives 4294967295/1.
    /// </summary>
    public static void ConvertDoubleToExifRational(double value, out uint numerator, out uint denominator)
    {
        if (!(value > 0))
        {
            numerator = 0;
            denominator = 1;
            return;
        }

        if (value >= uint.MaxValue)
        {
            numerator = uint.MaxValue;
            denominator = 1;
            return;
        }

        // Convergents h/k of the continued fraction [a0; a1, a2, ...].
        ulong hPrev = 1, kPrev = 0;
        ulong h = (ulong)Math.Floor(value), k = 1;
        double remainder = value - Math.Floor(value);

        while (remainder > 1e-15 && (double)h / k != value)
        {
            double inverse = 1.0 / remainder;
            double termFloor = Math.Floor(inverse);
            if (termFloor > uint.MaxValue)
            {
                break;
            }

            ulong term = (ulong)termFloor;
            ulong hNext = (term * h) + hPrev;
            ulong kNext = (term * k) + kPrev;

            if (hNext > uint.MaxValue || kNext > uint.MaxValue)
            {
                // The largest semiconvergent that still fits may be closer than the last
                // convergent.
                ulong maxTermH = h == 0 ? ulong.MaxValue : (uint.MaxValue - hPrev) / h;
                ulong maxTermK = (uint.MaxValue - kPrev) / k;
                ulong partial = Math.Min(term, Math.Min(maxTermH, maxTermK));
                if (partial > 0 && partial * 2 >= term)
                {
                    ulong hSemi = (partial * h) + hPrev;
                    ulong kSemi = (partial * k) + kPrev;
                    if (Math.Abs(value - ((double)hSemi / kSemi)) < Math.Abs(value - ((double)h / k)))
                    {
                        h = hSemi;
                        k = kSemi;
                    }
                }

                break;
            }

            hPrev = h;
            kPrev = k;
            h = hNext;
            k = kNext;
            remainder = inverse - termFloor;
        }

        numerator = (uint)h;
        denominator = (uint)k;
    }
}
