/*
 * Supplies the raw bytes of ICC color profiles and their logical hashes. The Microsoft set
 * forwards to D2D1ColorProfiles. The Saucecontrol set reads embedded resources from the assembly
 * that holds ColorProfiles, each one on first access, through Lazy fields. Its hashes are derived
 * from those bytes, so reading a hash also loads its profile.
 */
using System;
using System.IO;

namespace PaintDotNet.Imaging;

internal static class ColorProfileBytes
{
    private static byte[] LoadColorProfileBytesFromResource(string fileName)
    {
        // The resource name is the namespace prefix plus fileName; for example,
        // "ColorProfiles.sRGB-v4.icc" gives "PaintDotNet.Imaging.ColorProfiles.sRGB-v4.icc".
        using var stream = typeof(ColorProfiles).Assembly.GetManifestResourceStream($"{nameof(PaintDotNet)}.{nameof(Imaging)}.{fileName}");
        if (stream == null) { throw new FileNotFoundException(fileName); }
        // checked makes a stream longer than int.MaxValue bytes throw OverflowException instead of
        // wrapping to a wrong size. ReadExactly then throws if the stream ends before the array is
        // full.
        var bytes = new byte[checked((int)stream.Length)];
        stream.ReadExactly(bytes);
        return bytes;
    }

    public static class Microsoft
    {
        public static byte[] AdobeRgb => PaintDotNet.Direct2D1.D2D1ColorProfiles.AdobeRgb;
        public static ColorProfileBigHash AdobeRgbBigHash => PaintDotNet.Direct2D1.D2D1ColorProfiles.AdobeRgbBigHash;

        public static byte[] Srgb => PaintDotNet.Direct2D1.D2D1ColorProfiles.Srgb;
        public static ColorProfileBigHash SrgbBigHash => PaintDotNet.Direct2D1.D2D1ColorProfiles.SrgbBigHash;

        public static byte[] ScRgb => PaintDotNet.Direct2D1.D2D1ColorProfiles.ScRgb;
        public static ColorProfileBigHash ScRgbBigHash => PaintDotNet.Direct2D1.D2D1ColorProfiles.ScRgbBigHash;
    }

    public static class Saucecontrol
    {
        /// <summary>
        /// Every caller receives the same cached array, so its contents are shared by all users of
        /// Srgb.
        /// </summary>
        private static readonly Lazy<byte[]> srgb = Lazy.Create(() => LoadColorProfileBytesFromResource("ColorProfiles.sRGB-v4.icc"));
        public static byte[] Srgb => srgb.Value;

        private static readonly Lazy<ColorProfileBigHash> srgbBigHash = Lazy.Create(() =>
        {
            return ColorProfileHelpers.CreateLogicalBigHash(Srgb);
        });
        public static ColorProfileBigHash SrgbBigHash => srgbBigHash.Value;

        private static readonly Lazy<byte[]> scRgb = Lazy.Create(() => LoadColorProfileBytesFromResource("ColorProfiles.scRGB-v4.icc"));
        public static byte[] ScRgb => scRgb.Value;

        private static readonly Lazy<ColorProfileBigHash> scRgbBigHash = Lazy.Create(() =>
        {
            return ColorProfileHelpers.CreateLogicalBigHash(ScRgb);
        });
        public static ColorProfileBigHash ScRgbBigHash => scRgbBigHash.Value;

        private static readonly Lazy<byte[]> displayP3 = Lazy.Create(() => LoadColorProfileBytesFromResource("ColorProfiles.DisplayP3-v4.icc"));
        public static byte[] DisplayP3 => displayP3.Value;

        private static readonly Lazy<byte[]> proPhotoRgb = Lazy.Create(() => LoadColorProfileBytesFromResource("ColorProfiles.ProPhoto-v4.icc"));
        public static byte[] ProPhotoRgb => proPhotoRgb.Value;

        private static readonly Lazy<byte[]> rec2020 = Lazy.Create(() => LoadColorProfileBytesFromResource("ColorProfiles.Rec2020-v4.icc"));
        public static byte[] Rec2020 => rec2020.Value;
    }
}
