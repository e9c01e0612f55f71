/*
 * Sets up MagicScaler pixel processing. It picks float pixel-format identifiers by gamma mode,
 * builds ProcessImageSettings, and hands out color-conversion processors and scaling transforms.
 * GetConversionProcessor fills in a format's default color profile when the caller passes none. It
 * then asks one shared cache for a processor, keyed by both profiles' hashes and both formats, and
 * TransformFactory creates one on a miss. The cache holds processors through soft references and
 * drops an entry whose target is gone when that entry is looked up. It is also registered with the
 * cleanup manager, so Trim can sweep dead entries. CreateScaleTransform can wrap its transform in
 * a PerThreadPixelSource built from a factory.
 */
using PaintDotNet.Rendering;
using PaintDotNet.Runtime;
using PhotoSauce.MagicScaler;
using PhotoSauce.MagicScaler.Experimental;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;

namespace PaintDotNet.Imaging
{
    internal static class MagicScalerHelpers
    {
        /// <summary>
        /// Identifiers for 128-bit float formats, in companded and linear pairs.
        /// GetPixelFormatDefaultColorProfileNoAddRef matches exactly these four, giving sRGB to the
        /// companded ones and scRGB to the linear ones.
        /// </summary>
        public static class PixelFormats
        {
            public static readonly Guid Bgrx128FloatCompanded = new Guid(0xc175220d, 0x375b, 0x48c9, 0x8d, 0xd9, 0x1d, 0x28, 0x24, 0xfe, 0x88, 0xad);
            public static readonly Guid Bgrx128FloatLinear = new Guid(0xc175220d, 0x375b, 0x48c9, 0x8d, 0xd9, 0x1d, 0x28, 0x24, 0xfe, 0x88, 0xae);
            public static readonly Guid Pbgra128FloatCompanded = new Guid(0xc175220d, 0x375b, 0x48c9, 0x8d, 0xd9, 0x1d, 0x28, 0x24, 0xfe, 0x88, 0xa7);
            public static readonly Guid Pbgra128FloatLinear = new Guid(0xc175220d, 0x375b, 0x48c9, 0x8d, 0xd9, 0x1d, 0x28, 0x24, 0xfe, 0x88, 0xa8);
        }

        /// <summary>
        /// Every value other than GammaMode.Linear, including any value without a name, yields the
        /// companded identifier.
        /// </summary>
        public static Guid GetBgrx128FloatFormat(GammaMode gammaMode)
        {
            return gammaMode switch
            {
                GammaMode.Linear => PixelFormats.Bgrx128FloatLinear,
                _ => PixelFormats.Bgrx128FloatCompanded,
            };
        }

        /// <summary>
        /// Same mapping as GetBgrx128FloatFormat, for the premultiplied format.
        /// </summary>
        public static Guid GetPbgra128FloatFormat(GammaMode gammaMode)
        {
            return gammaMode switch
            {
                GammaMode.Linear => PixelFormats.Pbgra128FloatLinear,
                _ => PixelFormats.Pbgra128FloatCompanded,
            };
        }

        /// <summary>
        /// Asks for a Stretch resize to exactly size, so the source aspect ratio is not kept. The
        /// unsharp mask and interpolation are assigned only when supplied; otherwise the
        /// ProcessImageSettings defaults stay in place.
        /// </summary>
        public static ProcessImageSettings CreateProcessImageSettings(
            SizeInt32 size,
            InterpolationSettings? interpolationSettings,
            PhotoSauce.MagicScaler.GammaMode blendingMode = PhotoSauce.MagicScaler.GammaMode.Linear,
            HybridScaleMode hybridMode = HybridScaleMode.Off,
            bool sharpen = false,
            UnsharpMaskSettings? unsharpMask = null,
            ColorProfileMode colorProfileMode = ColorProfileMode.Preserve)
        {
            var settings = new ProcessImageSettings()
            {
                Width = size.width,
                Height = size.height,
                HybridMode = hybridMode,
                BlendingMode = blendingMode,
                ResizeMode = CropScaleMode.Stretch,
                Sharpen = sharpen,
                ColorProfileMode = colorProfileMode,
            };

            if (unsharpMask is not null)
            {
                settings.UnsharpMask = (UnsharpMaskSettings)unsharpMask;
            }

            if (interpolationSettings is not null)
            {
                settings.Interpolation = (InterpolationSettings)interpolationSettings;
            }

            return settings;
        }

        /// <summary>
        /// Maps (source profile hash, source format, destination profile hash, destination format)
        /// to a soft reference on a conversion processor. Once a reference's target is gone, Target
        /// reads null and the entry is treated as missing. Every access to the dictionary happens
        /// inside sync.
        /// </summary>
        sealed class ConversionProcessorCache : ITrimmable
        {
            private readonly Lock sync = new();
            private readonly Dictionary<CacheKey, SoftReference<IPixelProcessor>> cache = [];

            private ConversionProcessorCache()
            {
                // Registration lets the cleanup manager call Trim on the single Instance.
                PaintDotNet.Runtime.CleanupManager.RegisterTrimmableObject(this);
            }

            public static readonly ConversionProcessorCache Instance = new();

            public IPixelProcessor GetOrAdd(
                IColorProfile sourceProfile,
                Guid sourceFormat,
                IColorProfile dstProfile,
                Guid dstFormat)
            {
                // Profiles are keyed by ProfileBytesBigHash, not by object, so two profile objects
                // with the same hash share one entry.
                var key = new CacheKey(
                    sourceProfile.ProfileBytesBigHash,
                    sourceFormat,
                    dstProfile.ProfileBytesBigHash,
                    dstFormat);

                if (TryGet(key, out var value))
                {
                    return value;
                }

                // Create the processor outside of any locks
                IPixelProcessor processor = CreateConversionProcessor(sourceFormat, dstFormat, sourceProfile, dstProfile);

                // If two threads miss at once, both build a processor. The second to take the lock
                // finds the first one's entry and returns it, dropping its own, so all callers for
                // a key end up with the cached instance.
                using (sync.EnterScope())
                {
                    // Check again in case it got added during CreateConversionProcessor()
                    if (TryGet(key, out value))
                    {
                        return value;
                    }
                    else
                    {
                        // Add cannot hit an existing key. The TryGet just above runs under the
                        // same lock and has either returned a live entry or removed a dead one.
                        // TryGet enters sync again, which Lock allows on the thread that already
                        // holds it.
                        cache.Add(key, new SoftReference<IPixelProcessor>(processor));
                        return processor;
                    }
                }
            }

            /// <summary>
            /// Lookup only. It never creates a processor, unlike GetOrAdd.
            /// </summary>
            public bool TryGet(
                IColorProfile sourceProfile,
                Guid sourceFormat,
                IColorProfile dstProfile,
                Guid dstFormat,
                [NotNullWhen(true)] out IPixelProcessor? processor)
            {
                var key = new CacheKey(
                    sourceProfile.ProfileBytesBigHash,
                    sourceFormat,
                    dstProfile.ProfileBytesBigHash,
                    dstFormat);

                return TryGet(key, out processor);
            }

            /// <summary>
            /// Returns false both when the key is absent and when its soft reference has lost its
            /// target. In the second case it also removes the dead entry, so the next GetOrAdd can
            /// add a fresh one.
            /// </summary>
            private bool TryGet(CacheKey key, [NotNullWhen(true)] out IPixelProcessor? processor)
            {
                processor = null;

                using (sync.EnterScope())
                {
                    if (cache.TryGetValue(key, out var sr))
                    {
                        processor = sr.Target;
                        if (processor is null)
                        {
                            cache.Remove(key);
                        }
                    }
                }

                return processor is not null;
            }

            /// <summary>
            /// Sweeps in two phases. It takes a snapshot under the lock, then drops the live
            /// entries from the snapshot without holding it. Finally it retakes the lock and
            /// removes a key only if its current entry is still dead. That last check matters
            /// because GetOrAdd may have put a live processor under the same key between the
            /// phases.
            /// </summary>
            public void Trim(TrimMode trimMode)
            {
                List<KeyValuePair<CacheKey, SoftReference<IPixelProcessor>>> copy;

                using (sync.EnterScope())
                {
                    copy = cache.ToList();
                }

                // Can be done outside of the lock - does not depend on instance state
                for (int i = copy.Count - 1; i >= 0; --i)
                {
                    if (copy[i].Value.Target is not null)
                    {
                        copy.RemoveAt(i);
                    }
                }

                using (sync.EnterScope())
                {
                    for (int i = copy.Count - 1; i >= 0; --i)
                    {
                        var key = copy[i].Key;

                        if (cache.TryGetValue(key, out var sr) && sr.Target is null)
                        {
                            cache.Remove(key);
                        }
                    }
                }
            }

            /// <summary>
            /// The record struct gives value equality and hashing over all four fields, which the
            /// dictionary uses for lookups.
            /// </summary>
            private readonly record struct CacheKey(
                ColorProfileBigHash SourceProfileHash,
                Guid SourceFormat,
                ColorProfileBigHash DestinationProfileHash,
                Guid DestinationFormat);
        }

        /// <summary>
        /// Returns sRGB or scRGB for the four formats above. Any other format gets whatever default
        /// its PixelFormat reports.
        /// </summary>
        private static IColorProfile? GetPixelFormatDefaultColorProfileNoAddRef(Guid format)
        {
            IColorProfile? result;

            if (format == PixelFormats.Bgrx128FloatCompanded || format == PixelFormats.Pbgra128FloatCompanded)
            {
                result = ColorProfiles.Srgb;
            }
            else if (format == PixelFormats.Bgrx128FloatLinear || format == PixelFormats.Pbgra128FloatLinear)
            {
                result = ColorProfiles.ScRgb;
            }
            else
            {
                // Converts the Guid to a PixelFormat so the format's own default profile can be
                // asked for.
                PixelFormat pixelFormat = format;
                result = pixelFormat.GetDefaultColorProfileNoAddRef();
            }

            return result;
        }

        /// <summary>
        /// Passes each profile's MagicScaler handle to TransformFactory, or null when the profile
        /// itself is null. The result is not cached here.
        /// </summary>
        private static IPixelProcessor CreateConversionProcessor(
            Guid sourceFormat,
            Guid dstFormat,
            IColorProfile? sourceProfile,
            IColorProfile? dstProfile)
        {
            return TransformFactory.CreateConversionProcessor(
                sourceFormat,
                dstFormat,
                sourceProfile?.MagicProfileHandle,
                dstProfile?.MagicProfileHandle);
        }

        /// <summary>
        /// A null profile is replaced by its format's default before the lookup. For example, a
        /// null sourceProfile with Pbgra128FloatLinear is looked up as scRGB, so it shares a cache
        /// entry with a call that passes scRGB explicitly.
        /// </summary>
        public static IPixelProcessor GetConversionProcessor(
            Guid sourceFormat,
            Guid dstFormat,
            IColorProfile? sourceProfile,
            IColorProfile? dstProfile)
        {
            return ConversionProcessorCache.Instance.GetOrAdd(
                sourceProfile ?? GetPixelFormatDefaultColorProfileNoAddRef(sourceFormat)!,
                sourceFormat,
                dstProfile ?? GetPixelFormatDefaultColorProfileNoAddRef(dstFormat)!,
                dstFormat);
        }

        /// <summary>
        /// Unlike GetConversionProcessor, this is not cached and does not fill in default profiles;
        /// null profiles pass straight through as null handles.
        /// </summary>
        public static IPixelSource CreateConversionTransform(
            IPixelSource source,
            Guid dstFormat,
            IColorProfile? sourceProfile,
            IColorProfile? dstProfile)
        {
            return TransformFactory.CreateConversionTransform(
                source,
                dstFormat,
                sourceProfile?.MagicProfileHandle,
                dstProfile?.MagicProfileHandle);
        }

        /// <summary>
        /// When threadSafe is false, it returns a single transform built directly. Otherwise it
        /// gives PerThreadPixelSource a factory lambda. The lambda captures source, the sizes and
        /// the settings, so every transform it builds reads the same source with the same
        /// parameters.
        /// </summary>
        public static IPixelSource CreateScaleTransform(
            IPixelSource source,
            int newWidth,
            int newHeight,
            InterpolationSettings interpolationSettings,
            bool threadSafe = true)
        {
            if (!threadSafe)
            {
                return TransformFactory.CreateScaleTransform(
                    source,
                    newWidth,
                    newHeight,
                    interpolationSettings);
            }
            else
            {
                IPixelSource transform = new PerThreadPixelSource(
                    outputFactory: () => TransformFactory.CreateScaleTransform(
                        source,
                        newWidth,
                        newHeight,
                        interpolationSettings));

                return transform;
            }
        }
    }
}
