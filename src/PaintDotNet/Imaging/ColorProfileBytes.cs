/*
 * Supplies the bytes and 128-bit logical hashes of known ICC color profiles from two sources. One
 * nested class forwards to D2D1ColorProfileBytes; the other loads .icc files embedded in this
 * assembly on first use and caches them. Each cached hash is computed from its cached bytes
 * through ColorProfileHelpers.CreateLogicalBigHash, so the bytes always load before their hash.
 * ContainsWicConvertibleProfile compares a given profile against both sets.
 */
using PaintDotNet.Direct2D1;
using System;
using System.IO;
using System.Reflection;
using System.Threading;

namespace PaintDotNet.Imaging;

internal static class ColorProfileBytes
{
    /// <summary>
    /// Inside ColorProfileBytes this nested class hides the System namespace, so a bare System.X in
    /// this class resolves here; reaching the namespace needs global::System.
    /// </summary>
    public static class System
    {
        public static byte[] AdobeRgb => D2D1ColorProfileBytes.AdobeRgb;
        public static ColorProfileBigHash AdobeRgbBigHash => D2D1ColorProfileBytes.AdobeRgbBigHash;
        public static byte[] Srgb => D2D1ColorProfileBytes.Srgb;
        public static ColorProfileBigHash SrgbBigHash => D2D1ColorProfileBytes.SrgbBigHash;
        public static byte[] ScRgb => D2D1ColorProfileBytes.ScRgb;
        public static ColorProfileBigHash ScRgbBigHash => D2D1ColorProfileBytes.ScRgbBigHash;
        public static byte[] CmykDefault => D2D1ColorProfileBytes.CmykDefault;
        public static ColorProfileBigHash CmykDefaultBigHash => D2D1ColorProfileBytes.CmykDefaultBigHash;
    }

    public static class Saucecontrol
    {
        /// <summary>
        /// ExecutionAndPublication runs each factory at most once, even when several threads read
        /// the value for the first time together. If the factory throws, such as when the resource
        /// is missing, Lazy caches that exception and rethrows it on every later read.
        /// </summary>
        private static readonly Lazy<byte[]> srgb = new(static () => LoadColorProfileBytesFromResource("ColorProfiles.sRGB-v4.icc"), LazyThreadSafetyMode.ExecutionAndPublication);
        public static byte[] Srgb => srgb.Value;

        /// <summary>
        /// Reading the hash forces Srgb to load first. A resource shorter than 128 bytes makes
        /// CreateLogicalBigHash throw ArgumentOutOfRangeException, and this Lazy caches that
        /// exception too.
        /// </summary>
        private static readonly Lazy<ColorProfileBigHash> srgbBigHash = new(static () => ColorProfileHelpers.CreateLogicalBigHash(Srgb), LazyThreadSafetyMode.ExecutionAndPublication);
        public static ColorProfileBigHash SrgbBigHash => srgbBigHash.Value;

        private static readonly Lazy<byte[]> scRgb = new(static () => LoadColorProfileBytesFromResource("ColorProfiles.scRGB-v2.icc"), LazyThreadSafetyMode.ExecutionAndPublication);
        public static byte[] ScRgb => scRgb.Value;

        private static readonly Lazy<ColorProfileBigHash> scRgbBigHash = new(static () => ColorProfileHelpers.CreateLogicalBigHash(ScRgb), LazyThreadSafetyMode.ExecutionAndPublication);
        public static ColorProfileBigHash ScRgbBigHash => scRgbBigHash.Value;

        private static readonly Lazy<byte[]> scRgbNoClamp = new(static () => LoadColorProfileBytesFromResource("ColorProfiles.scRGB-v4-noclamp.icc"), LazyThreadSafetyMode.ExecutionAndPublication);
        public static byte[] ScRgbNoClamp => scRgbNoClamp.Value;

        private static readonly Lazy<ColorProfileBigHash> scRgbNoClampBigHash = new(static () => ColorProfileHelpers.CreateLogicalBigHash(ScRgbNoClamp), LazyThreadSafetyMode.ExecutionAndPublication);
        public static ColorProfileBigHash ScRgbNoClampBigHash => scRgbNoClampBigHash.Value;

        private static readonly Lazy<byte[]> displayP3 = new(static () => LoadColorProfileBytesFromResource("ColorProfiles.DisplayP3-v4.icc"), LazyThreadSafetyMode.ExecutionAndPublication);
        public static byte[] DisplayP3 => displayP3.Value;

        private static readonly Lazy<byte[]> proPhotoRgb = new(static () => LoadColorProfileBytesFromResource("ColorProfiles.ProPhoto-v4.icc"), LazyThreadSafetyMode.ExecutionAndPublication);
        public static byte[] ProPhotoRgb => proPhotoRgb.Value;

        private static readonly Lazy<byte[]> rec2020 = new(static () => LoadColorProfileBytesFromResource("ColorProfiles.Rec2020-v4.icc"), LazyThreadSafetyMode.ExecutionAndPublication);
        public static byte[] Rec2020 => rec2020.Value;

        private static readonly Lazy<byte[]> adobeRgb = new(static () => LoadColorProfileBytesFromResource("ColorProfiles.AdobeRGB-v4.icc"), LazyThreadSafetyMode.ExecutionAndPublication);
        public static byte[] AdobeRgb => adobeRgb.Value;

        private static readonly Lazy<ColorProfileBigHash> adobeRgbBigHash = new(static () => ColorProfileHelpers.CreateLogicalBigHash(AdobeRgb), LazyThreadSafetyMode.ExecutionAndPublication);
        public static ColorProfileBigHash AdobeRgbBigHash => adobeRgbBigHash.Value;

        /// <summary>
        /// Cgats001Compat has no hash and is not among the profiles ContainsWicConvertibleProfile
        /// accepts.
        /// </summary>
        private static readonly Lazy<byte[]> cgats001Compat = new(static () => LoadColorProfileBytesFromResource("ColorProfiles.CGATS001Compat-v2-micro.icc"), LazyThreadSafetyMode.ExecutionAndPublication);
        public static byte[] Cgats001Compat => cgats001Compat.Value;
}

    /// <summary>
    /// Returns true on the first byte match. Because || short-circuits, embedded profiles later in
    /// the list are loaded only when every earlier comparison fails, so a first call may read
    /// several resources. DisplayP3, ProPhotoRgb and Rec2020 are matched by their bytes even though
    /// no hash is kept for them.
    /// </summary>
    public static bool ContainsWicConvertibleProfile(this ReadOnlySpan<byte> profileBytes)
    {
        // For color contexts embedded in WIC image sources, these seem to be the only ones
        // which will be respected when converting directly to 32-bit float.
        return
            profileBytes.SequenceEqualPtr(System.AdobeRgb) ||
            profileBytes.SequenceEqualPtr(System.Srgb) ||
            profileBytes.SequenceEqualPtr(System.ScRgb) ||
            profileBytes.SequenceEqualPtr(Saucecontrol.AdobeRgb) ||
            profileBytes.SequenceEqualPtr(Saucecontrol.DisplayP3) ||
            profileBytes.SequenceEqualPtr(Saucecontrol.ProPhotoRgb) ||
            profileBytes.SequenceEqualPtr(Saucecontrol.Rec2020) ||
            profileBytes.SequenceEqualPtr(Saucecontrol.Srgb) ||
            profileBytes.SequenceEqualPtr(Saucecontrol.ScRgb) ||
            profileBytes.SequenceEqualPtr(Saucecontrol.ScRgbNoClamp);
    }

    /// <summary>
    /// Builds the manifest name by prefixing the namespace, so "ColorProfiles.sRGB-v4.icc" becomes
    /// "PaintDotNet.Imaging.ColorProfiles.sRGB-v4.icc". A name with no such resource throws
    /// FileNotFoundException carrying fileName.
    /// </summary>
    private static byte[] LoadColorProfileBytesFromResource(string fileName)
    {
        using Stream stream = typeof(ColorProfileBytes).Assembly.GetManifestResourceStream($"PaintDotNet.Imaging.{fileName}") ?? throw new FileNotFoundException(fileName);
        // The checked cast throws OverflowException for a stream longer than int.MaxValue instead
        // of truncating the length. ReadExactly throws EndOfStreamException if the stream ends
        // before the array is filled.
        byte[] bytes = new byte[checked((int)stream.Length)];
        stream.ReadExactly(bytes);
        return bytes;
    }
}
