/*
 * Wraps an inner imaging component factory, the operating system's WIC layer, and steps in where
 * the application supplies its own behaviour, forwarding everything else to InnerRef. Scaling,
 * clipping and flip-rotation answer solid-color sources and identity requests without creating a
 * transform. The nearest-neighbor, linear, high-quality cubic and Fant scaling modes run on the
 * application's own scalers, and other modes go to the inner factory. A static, lock-guarded list
 * of component providers, seeded with a built-in pixel-format info provider, is asked before the
 * inner factory for decoders, encoders, component info and metadata objects, and the first
 * provider to accept wins. Objects that do come from the inner factory are wrapped, so color
 * contexts, frames and component infos reached through them later come back wrapped too.
 */
using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;
using PaintDotNet.Dhdr;
using PaintDotNet.Diagnostics;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Interop;
using PaintDotNet.Memory;
using PaintDotNet.PropertySystem;
using PaintDotNet.Rendering;
using PaintDotNet.Shell;
using PaintDotNet.Threading;
using System;
using System.Buffers;
using System.Collections.Frozen;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Numerics;
using System.Runtime.InteropServices;
using System.Threading;
using WindowsPrimitives;
using M = System.Numerics.Matrix4x4;

namespace PaintDotNet.Imaging
{
    internal partial class PdnImagingFactory
        : ImagingComponentFactoryWrapper
    {
        /// <summary>
        /// Created on the first request for an sRGB EXIF context and then shared. Each request gets
        /// a new reference while this field keeps the factory's own, which Dispose releases.
        /// </summary>
        private IColorContext? srgbColorContext = null;
        /// <summary>
        /// Same lazy, shared pattern as the sRGB field, for the Adobe RGB EXIF context.
        /// </summary>
        private IColorContext? adobeRgbColorContext = null;

        /// <summary>
        /// Picks a scaler by interpolation mode after checking for a solid-color source. The target
        /// dimensions arrive as plain integers, and this method itself does no range checking on
        /// them.
        /// </summary>
        public override IBitmapSource CreateBitmapScaler(
            IBitmapSource source,
            int dstWidth,
            int dstHeight,
            BitmapInterpolationMode mode)
        {
            // A solid-color source is rebuilt at the target size with the same single color. No
            // resampling is needed, since every interpolation mode gives the same result.
            if (source.IsSolidColorBitmapSource(out var color))
            {
                // Only the size changes, so a 10x10 red source asked for 500x20 becomes a 500x20
                // red source.
                var dstSize = new SizeInt32(dstWidth, dstHeight);
                var dstPixelFormat = source.PixelFormat;
                var newSource = SolidColorBitmapSource.Create(dstSize, in dstPixelFormat, color.AsSpan(), source);
                // The color buffer is released once the new source has been created from it.
                color.Dispose();
                return newSource;
            }

            // Only the default gamma mode is derived from the format here. Each helper reads the
            // source's format again when it converts back.
            var pixelFormat = source.PixelFormat;
            // Each interpolating scaler uses the pixel format's default gamma mode and no explicit
            // color profile.
            var defaultGammaMode = pixelFormat.GetDefaultGammaMode();

            // NearestNeighbor takes no profile or gamma arguments because it moves pixels as they
            // are. The linear, cubic and Fant paths interpret color values, so they receive both.
            switch (mode)
            {
                case BitmapInterpolationMode.NearestNeighbor: 
                    return CreateNearestNeighborBitmapScaler(source, dstWidth, dstHeight);

                case BitmapInterpolationMode.Linear: 
                    // Linear and Fant share the same shape of convert, scale and convert back.
                    // They differ only in the scaler placed in the middle.
                    return CreateLinearBitmapScaler(source, dstWidth, dstHeight, null, defaultGammaMode);

                case BitmapInterpolationMode.HighQualityCubic: 
                    // HighQualityCubic is handed to CreateMagicScaler with the PhotoSauce
                    // MagicScaler Catmull-Rom interpolation settings.
                    return CreateHighQualityCubicBitmapScaler(source, dstWidth, dstHeight, null, defaultGammaMode);

                case BitmapInterpolationMode.Fant:
                    return CreateFantBitmapScaler(source, dstWidth, dstHeight, null, defaultGammaMode);

                // Any interpolation mode not handled here falls back to the inner operating-system
                // scaler.
                default: 
                    // The wrapper asks the inner factory for its own scaler. It also keeps a
                    // reference to the source, which it exposes through IBitmapSourceTransform.
                    return new WicBitmapScaler(InnerRef, source, dstWidth, dstHeight, mode);
            }
        }

        /// <summary>
        /// Nearest-neighbor never blends, so pixel values can be moved without interpreting them.
        /// Supported formats are scaled in their own type, and unsupported ones with a whole-byte
        /// pixel size are reinterpreted as a struct of the same size. The rest go to the operating
        /// system.
        /// </summary>
        private IBitmapSource CreateNearestNeighborBitmapScaler(
            IBitmapSource source,
            int dstWidth,
            int dstHeight)
        {
            // A local copy is needed because IsSupported and Invoke take the format by ref, and a
            // property value cannot be passed by ref.
            var pixelFormat = source.PixelFormat;

            // Formats with a typed implementation are converted and scaled in their own pixel
            // type. Others are scaled as raw pixel blocks chosen by size, so any format with that
            // bit depth can be moved without interpreting its channels.
            if (PixelFormats.IsSupported(ref pixelFormat))
            {
                // Invoke resolves the concrete pixel type for the format and calls the cached
                // func, with a tuple carrying the source and target size as its context.
                return PixelFormats.Invoke(CreateNearestNeighborBitmapScalerFunc.Instance, ref pixelFormat, (source, dstWidth, dstHeight));
            }
            else
            {
                // The info reference is held only long enough to read the bit depth. It is
                // released when this else block ends.
                using var pixelFormatInfoRef = PixelFormatInfo.GetRef(in pixelFormat);
                var bitsPerPixel = pixelFormatInfoRef.Ref.BitsPerPixel;

                // Sub-byte or non-byte-aligned sizes cannot be handled as whole-byte pixel
                // structs, so they go to the operating-system scaler.
                if ((bitsPerPixel % 8) != 0)
                {
                    // Special case for 1bpp, 2bpp, 4bpp, 12bpp, etc.
                    return new WicBitmapScaler(InnerRef, source, dstWidth , dstHeight, BitmapInterpolationMode.NearestNeighbor);
                }
                else if (bitsPerPixel == 8)
                {
                    // For an 8bpp format, the one-byte alpha struct only carries the right size.
                    // Its alpha meaning plays no part, since nearest-neighbor copies whole pixels.
                    return CreateTypedNearestNeighborBitmapScaler<ColorAlpha8>(source, dstWidth, dstHeight);
                }
                else if (bitsPerPixel == 16)
                {
                    // Each later branch likewise picks a struct whose size equals the pixel size:
                    // 16 bits is 2 bytes, 24 is 3, 32 is 4, 48 is 6 and 64 is 8.
                    return CreateTypedNearestNeighborBitmapScaler<ColorAlpha16>(source, dstWidth, dstHeight);
                }
                else if (bitsPerPixel == 24)
                {
                    return CreateTypedNearestNeighborBitmapScaler<ColorBgr24>(source, dstWidth, dstHeight);
                }
                else if (bitsPerPixel == 32)
                {
                    return CreateTypedNearestNeighborBitmapScaler<ColorBgra32>(source, dstWidth, dstHeight);
                }
                else if (bitsPerPixel == 48)
                {
                    return CreateTypedNearestNeighborBitmapScaler<ColorBgr48>(source, dstWidth, dstHeight);
                }
                else if (bitsPerPixel == 64)
                {
                    return CreateTypedNearestNeighborBitmapScaler<ColorRgba64>(source, dstWidth, dstHeight);
                }
                else if (bitsPerPixel == 96)
                {
                    // 96 bits is 12 bytes, which matches three 32-bit float channels.
                    return CreateTypedNearestNeighborBitmapScaler<ColorRgb96Float>(source, dstWidth, dstHeight);
                }
                else if (bitsPerPixel == 128)
                {
                    // 128 bits is 16 bytes, which matches four 32-bit float channels.
                    return CreateTypedNearestNeighborBitmapScaler<ColorRgba128Float>(source, dstWidth, dstHeight);
                }
                else
                {
                    // We simply don't expect this case to ever happen on supported hardware, but we'll
                    // use a WIC nearest-neighbor scaler... in case the operating system knows about
                    // a pixel format that we don't.
                    return new WicBitmapScaler(InnerRef, source, dstWidth, dstHeight, BitmapInterpolationMode.NearestNeighbor);
                }
            }
        }

        /// <summary>
        /// Reinterprets the source as TPixel, scales it, then casts the result back to the source's
        /// original pixel format. This works only when sizeof(TPixel) equals the format's pixel
        /// size.
        /// </summary>
        internal static IBitmapSource CreateTypedNearestNeighborBitmapScaler<TPixel>(
            IBitmapSource source,
            int dstWidth,
            int dstHeight)
            where TPixel : unmanaged, INaturalPixelInfo<TPixel>
        {
            // Cast reinterprets the source's pixels as TPixel without converting them, which is
            // why the size match in the summary matters.
            using var sourceTRef = source.Cast<TPixel>();
            // The scaler runs on the reinterpreted view and produces TPixel pixels at the
            // requested size.
            using var newSourceTRef = new NearestNeighborScaler<TPixel>(sourceTRef, dstWidth, dstHeight);
            var dstPixelFormat = source.PixelFormat;
            // Casting back labels the scaled pixels with the source's real format. Both
            // intermediate references are released at return, so only this result reaches the
            // caller.
            return newSourceTRef.Cast(dstPixelFormat);
        }

        /// <summary>
        /// The same profile and gamma mode are used for both conversions, so scaled values are
        /// interpreted the same way going out as coming in.
        /// </summary>
        private IBitmapSource CreateLinearBitmapScaler(
            IBitmapSource source,
            int dstWidth,
            int dstHeight,
            IColorProfile? colorProfile,
            GammaMode gammaMode)
        {
            // Linear scaling runs on premultiplied 128-bit float pixels. The result is then
            // converted back to the source's pixel format, using the same profile and gamma mode
            // in both directions.
            using var sourcePrgba128F = this.ConvertBitmapToPrgba128Float(source, colorProfile, gammaMode);
            // The low-quality linear scaler works on premultiplied floats. Edges next to
            // transparent pixels are therefore weighted by alpha, instead of taking on the color
            // of invisible pixels.
            using var newSourcePrgba128F = new LinearLowQualityScalerPrgba128Float(
                 sourcePrgba128F,
                 new SizeInt32(dstWidth, dstHeight));
            var dstPixelFormat = source.PixelFormat;
            // dstPixelFormat is the source's own format, so the caller gets back the format it
            // passed in.
            return this.ConvertBitmapFromPrgba128Float(newSourcePrgba128F, in dstPixelFormat, colorProfile, gammaMode);
        }

        /// <summary>
        /// Unlike Linear and Fant, this path does no conversion to 128-bit floats here. The profile
        /// and gamma mode are passed on for CreateMagicScaler to use.
        /// </summary>
        private IBitmapSource CreateHighQualityCubicBitmapScaler(
            IBitmapSource source,
            int dstWidth,
            int dstHeight,
            IColorProfile? colorProfile,
            GammaMode gammaMode)
        {
            return this.CreateMagicScaler(source, new SizeInt32(dstWidth, dstHeight), PhotoSauce.MagicScaler.InterpolationSettings.CatmullRom, colorProfile, gammaMode);
        }

        /// <summary>
        /// Wraps the three-argument Fant overload below with conversions into and out of
        /// premultiplied 128-bit floats.
        /// </summary>
        private IBitmapSource CreateFantBitmapScaler(
            IBitmapSource source,
            int dstWidth,
            int dstHeight,
            IColorProfile? colorProfile,
            GammaMode gammaMode)
        {
            using var sourcePrgba128F = this.ConvertBitmapToPrgba128Float(source, colorProfile, gammaMode);
            // This resolves to the three-argument overload. Its result and the converted input are
            // both released when this method returns.
            using var destPrgba128F = CreateFantBitmapScaler(sourcePrgba128F, dstWidth, dstHeight);
            var dstPixelFormat = source.PixelFormat;
            return this.ConvertBitmapFromPrgba128Float(destPrgba128F, in dstPixelFormat, colorProfile, gammaMode);
        }

        /// <summary>
        /// The Fant approach: box averaging for any dimension that shrinks and linear interpolation
        /// for growth. Mixed cases are split into two passes by recursion.
        /// </summary>
        private IBitmapSource<ColorPrgba128Float> CreateFantBitmapScaler(
            IBitmapSource<ColorPrgba128Float> sourcePrgba128F,
            int dstWidth,
            int dstHeight)
        {
            // Two traced cases. First, 400x300 to 200x600 box-averages to 200x300, then recursion
            // finds only the height growing and scales linearly to 200x600. Second, 300x400 to
            // 600x200 box-averages the height first to 300x200, then widens linearly to 600x200.
            var srcSize = sourcePrgba128F.Size;

            // The result is a new reference, which the caller owns and must dispose like any other
            // returned source.
            if (dstWidth == srcSize.Width && dstHeight == srcSize.Height)
            {
                // No point in scaling, just add a reference and return it
                return sourcePrgba128F.CreateRefT();
            }
            else if (dstWidth <= srcSize.Width && dstHeight <= srcSize.Height)
            {
                // If we're only going smaller, then just apply a simple box filter.
                return new BoxAverageScalerPrgba128Float(sourcePrgba128F, new SizeInt32(dstWidth, dstHeight));
            }
            else if (dstWidth < srcSize.Width)
            {
                // If we're scaling anisotropically we must do the smaller(?) dimension first.
                // Scale horizontally first, then scale vertically.
                using var boxResult = new BoxAverageScalerPrgba128Float(sourcePrgba128F, new SizeInt32(dstWidth, srcSize.Height));
                // The recursion ends after one more level, because the box result's width already
                // equals dstWidth.
                return CreateFantBitmapScaler(boxResult, dstWidth, dstHeight);
            }
            else if (dstHeight < srcSize.Height)
            {
                // If we're scaling anisotropically we must do the smaller(?) dimension first.
                // Scale vertically first, then scale horizontally.
                using var boxResult = new BoxAverageScalerPrgba128Float(sourcePrgba128F, new SizeInt32(srcSize.Width, dstHeight));
                return CreateFantBitmapScaler(boxResult, dstWidth, dstHeight);
            }
            else
            {
                // If we're going larger, just do linear scaling. This could get a little fancier if we had
                // 4-tap filters that tried to reconstruct.
                return new LinearLowQualityScalerPrgba128Float(sourcePrgba128F, new SizeInt32(dstWidth, dstHeight));
            }
        }

        /// <summary>
        /// Twelve four-channel formats with straight and premultiplied alpha, in BGRA and RGBA
        /// channel order, using 8-bit, 16-bit integer, 16-bit half and 32-bit float channels.
        /// </summary>
        private static readonly PixelFormat[] rgbaFormats =
        [
            PixelFormats.Bgra32,
            PixelFormats.Bgra64,
            PixelFormats.Pbgra32,
            PixelFormats.Pbgra64,
            PixelFormats.Prgba32,
            PixelFormats.Prgba64,
            PixelFormats.Prgba64Half,
            PixelFormats.Prgba128Float,
            PixelFormats.Rgba32,
            PixelFormats.Rgba64,
            PixelFormats.Rgba64Half,
            PixelFormats.Rgba128Float,
        ];

        /// <summary>
        /// A cached, stateless instance passed to PixelFormats.Invoke, which calls Invoke with the
        /// concrete pixel type for the format.
        /// </summary>
        private sealed class CreateNearestNeighborBitmapScalerFunc
            : IPixelFormatFunc<(IBitmapSource source, int dstWidth, int dstHeight), IBitmapSource>
        {
            /// <summary>
            /// One shared instance serves every call, since the class has no fields.
            /// </summary>
            public static CreateNearestNeighborBitmapScalerFunc Instance { get; } = new ();

            /// <summary>
            /// PixelFormats.Invoke calls this with TPixel set to the concrete pixel type of the
            /// source's format.
            /// </summary>
            public IBitmapSource Invoke<TPixel>(in (IBitmapSource source, int dstWidth, int dstHeight) context)
                where TPixel : unmanaged, INaturalPixelInfo
            {
                // The source is converted to TPixel before scaling. For supported formats this is
                // the source's own type.
                using var converted = context.source.CreateFormatConverter<TPixel>();
                // The converted source's local reference is released at return. The scaler created
                // here is what the caller receives.
                return new NearestNeighborScaler<TPixel>(converted, new SizeInt32(context.dstWidth, context.dstHeight));
            }

            /// <summary>
            /// The explicit interface member only forwards to the public generic method, so both
            /// entry points behave the same.
            /// </summary>
            IBitmapSource IPixelFormatFunc<(IBitmapSource source, int dstWidth, int dstHeight), IBitmapSource>.Invoke<TPixel>(
                in (IBitmapSource source, int dstWidth, int dstHeight) context)
                => Invoke<TPixel>(in context);
        }

        /// <summary>
        /// Reverses the order of the first three rows and the first three columns, so a 4x4 color
        /// matrix written for RGBA channel order works on BGRA data. The fourth row and column, for
        /// alpha or offset, stay where they are.
        /// </summary>
        private static M SwizzleMatrix(in M mrgba) => new M(
            mrgba.M33, mrgba.M32, mrgba.M31, mrgba.M34,
            mrgba.M23, mrgba.M22, mrgba.M21, mrgba.M24, 
            mrgba.M13, mrgba.M12, mrgba.M11, mrgba.M14,
            mrgba.M43, mrgba.M42, mrgba.M41, mrgba.M44);

        /// <summary>
        /// Two formats are compared only by their default color contexts, not by anything else in
        /// the format.
        /// </summary>
        private static bool SameColorContext(in PixelFormat srcFormat, in PixelFormat dstFormat)
        {
            // Equality here is decided by the Equals of the two default context objects.
            return srcFormat.GetDefaultColorContextNoAddRef().Equals(dstFormat.GetDefaultColorContextNoAddRef());
        }

        /// <summary>
        /// This is the public way to build the factory, since the constructor is protected.
        /// </summary>
        public static IImagingComponentFactory Create(IImagingComponentFactory factory)
        {
            return new PdnImagingFactory(factory);
        }

        /// <summary>
        /// A single lock guards both the provider list and the lookup cache, so both always change
        /// together.
        /// </summary>
        private static readonly Lock componentProvidersSync = new();

        /// <summary>
        /// The built-in pixel-format provider is always first, so it wins over any provider
        /// registered later for the same component ID.
        /// </summary>
        private static readonly SnapshottableList<ImagingComponentProvider> componentProviders =
            new([PixelFormatInfoComponents.Instance]);

        /// <summary>
        /// A null value is cached too, recording "no provider" so a miss is not searched again.
        /// </summary>
        private static readonly Dictionary<ImagingComponentID, ImagingComponentProvider?> componentProviderCache = [];

        /// <summary>
        /// Appends to the end of the list, so a provider registered now is asked after every
        /// earlier one, including the built-in pixel-format provider. A null provider throws before
        /// the lock is taken.
        /// </summary>
        public static void RegisterComponentProvider(ImagingComponentProvider componentProvider)
        {
            ArgumentNullException.ThrowIfNull(componentProvider);

            using Lock.Scope componentProvidersSyncScope = componentProvidersSync.EnterScope();

            componentProviders.Add(componentProvider);
            // The cache is cleared after a registration because a new provider can change the
            // answer for IDs already looked up, including cached misses.
            componentProviderCache.Clear();
        }

        /// <summary>
        /// Gives callers a point-in-time copy. A provider registered while a caller is iterating is
        /// not seen by that iteration.
        /// </summary>
        private static IReadOnlyList<ImagingComponentProvider> ComponentProviders
        {
            get
            {
                using Lock.Scope componentProvidersSyncScope = componentProvidersSync.EnterScope();
                // A snapshot is returned so callers can enumerate outside the lock while
                // registrations continue.
                return componentProviders.GetSnapshot();
            }
        }

        /// <summary>
        /// Answers which provider, if any, owns a component ID, checking the cache before walking
        /// the list. For example, the first lookup of an unclaimed ID walks every provider, finds
        /// none and caches null. Later lookups return null straight from the cache until a
        /// registration clears it.
        /// </summary>
        private static ImagingComponentProvider? GetComponentProvider(in ImagingComponentID componentID)
        {
            using Lock.Scope componentProvidersSyncScope = componentProvidersSync.EnterScope();

            // The lookup and the insert happen under the same lock, so two threads cannot both add
            // the same key.
            if (!componentProviderCache.TryGetValue(componentID, out var componentProvider))
            {
                componentProvider = FindComponentProvider(in componentID);
                componentProviderCache.Add(componentID, componentProvider);
            }

            return componentProvider;
        }

        /// <summary>
        /// The first matching provider in registration order wins. Must be called with the lock
        /// held.
        /// </summary>
        private static ImagingComponentProvider? FindComponentProvider(in ImagingComponentID componentID)
        {
            // Iterates the live list rather than a snapshot, which is valid only because the
            // caller holds componentProvidersSync.
            foreach (var componentProvider in componentProviders)
            {
                if (componentProvider.ContainsComponent(in componentID))
                {
                    return componentProvider;
                }
            }

            return null;
        }

        /// <summary>
        /// True when any registered provider claims the ID. In that case the inner factory's
        /// component with that ID is hidden from enumeration and lookup.
        /// </summary>
        private static bool IsComponentOverridden(in ImagingComponentID componentID)
        {
            var componentProvider = GetComponentProvider(in componentID);
            return componentProvider is not null;
        }

        /// <summary>
        /// Only passes the inner factory to the base wrapper. The cached color contexts start null
        /// and are filled on demand.
        /// </summary>
        protected PdnImagingFactory(IImagingComponentFactory factory)
            : base(factory)
        {
        }

        /// <summary>
        /// Releases the two cached color contexts before the base class runs its own cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref srgbColorContext, disposing);
            DisposableUtil.Free(ref adobeRgbColorContext, disposing);
            base.Dispose(disposing);
        }

        /// <summary>
        /// Forwards with no allocation options to the overload that does the work.
        /// </summary>
        public override IBitmap CreateBitmap(int width, int height, in PixelFormat pixelFormat)
        {
            return CreateBitmap(width, height, in pixelFormat, BitmapAllocationOptions.None);
        }

        /// <summary>
        /// Bitmaps are allocated by BitmapAllocator, not by the inner factory.
        /// </summary>
        public override IBitmap CreateBitmap(int width, int height, in PixelFormat pixelFormat, BitmapAllocationOptions options)
        {
            return BitmapAllocator.Allocate(width, height, in pixelFormat, options);
        }

        /// <summary>
        /// Forwards with no allocation options to the copying overload below.
        /// </summary>
        public override unsafe IBitmap CreateBitmap(int width, int height, in PixelFormat pixelFormat, void* pBuffer, int bufferStride, nuint bufferSize)
        {
            return CreateBitmap(width, height, in pixelFormat, pBuffer, bufferStride, bufferSize, BitmapAllocationOptions.None);
        }

        /// <summary>
        /// Copies the caller's buffer into a newly allocated bitmap, so the result does not depend
        /// on pBuffer after the call returns.
        /// </summary>
        public override unsafe IBitmap CreateBitmap(int width, int height, in PixelFormat pixelFormat, void* pBuffer, int bufferStride, nuint bufferSize, BitmapAllocationOptions options)
        {
            // The byte-alignment test uses the low three bits. 24 & 7 is 0, so 24bpp passes, while
            // 4 & 7 is 4, so 4bpp throws.
            var bitsPerPixel = pixelFormat.GetBitsPerPixel();
            // Rejects any format whose pixels are not a whole number of bytes, such as 1bpp or
            // 4bpp.
            if ((bitsPerPixel & 0b111) != 0)
            {
                // WIC supports special formats like Indexed1 and BlackWhite -- we don't support those.
                throw new UnsupportedPixelFormatException(pixelFormat.GetName());
            }

            // Computed before anything is allocated, so a short buffer is rejected without
            // allocating a bitmap.
            var bufferSizeExpected = BitmapUtil.GetBufferSize(width, height, bufferStride, pixelFormat.GetBitsPerPixel());
            // The supplied buffer must hold at least stride times the rows needed, as computed by
            // BitmapUtil. Anything shorter is refused before any read.
            if (bufferSize < bufferSizeExpected)
            {
                throw new PaintDotNet.Interop.InsufficientBufferException();
            }

            // This division is exact because the format already passed the whole-byte test. For
            // example, 24bpp gives 3.
            var bytesPerPixel = bitsPerPixel / 8;

            // Allocated with the caller's options only after both the format check and the
            // buffer-size check have passed.
            var bitmap = BitmapAllocator.Allocate(width, height, in pixelFormat, options);

            // Each copied row is width*bytesPerPixel bytes. For example, 100 pixels at 4 bytes
            // each is 400 bytes, read from rows bufferStride apart. The checked multiply throws if
            // the row width overflows int.
            var src = new RegionPtr<byte>(
                (byte*)pBuffer,
                new SizeInt32(checked(width * bytesPerPixel), height),
                bufferStride);

            // A second check on the region actually read, against the size the caller declared.
            if ((nuint)src.BufferSize > bufferSize)
            {
                throw new InternalErrorException();
            }

            // The destination uses the bitmap's own stride, which need not equal bufferStride. The
            // copy is therefore done between two strided regions of equal width and height.
            var dst = new RegionPtr<byte>(
                bitmap,
                (byte*)bitmap.Buffer,
                new SizeInt32(checked(width * bytesPerPixel), height),
                bitmap.BufferStride);

            // Copies height rows of width*bytesPerPixel bytes each. Any bytes beyond that width in
            // either stride are left alone.
            src.CopyTo(dst);
            return bitmap;
        }

        /// <summary>
        /// Full-bounds clips and solid-color sources are answered without creating a clipper.
        /// Anything else is clipped by the source itself when it can do so, or by the
        /// operating-system clipper.
        /// </summary>
        public override IBitmapSource CreateBitmapClipper(IBitmapSource source, RectInt32 rect)
        {
            // Clipping to the full bounds returns a new reference to the source itself.
            if (rect == new RectInt32(Point2Int32.Zero, source.Size))
            {
                return source.CreateRef();
            }
            else if (source.IsSolidColorBitmapSource(out var color))
            {
                // A rectangle that reaches past the bounds fails Contains and throws, even when it
                // starts inside. For example, (5,5,10,10) on a source with bounds (0,0,12,12)
                // throws.
                var bounds = source.Bounds();
                // A solid-color source has no pixels to clip, so the rectangle is validated here
                // by hand before a smaller solid source is built.
                if (!bounds.Contains(rect))
                {
                    throw new ArgumentException($"{nameof(rect)} ({rect}) is not contained within {nameof(source)}.{nameof(BitmapSourceExtensions.Bounds)} ({bounds})");
                }
                
                // Only the rectangle's size matters, because its position changes no pixel of a
                // single color.
                var dstSize = rect.Size;
                var dstPixelFormat = source.PixelFormat;
                var newSource = SolidColorBitmapSource.Create(dstSize, in dstPixelFormat, color.AsSpan(), source);
                color.Dispose();
                return newSource;
            }
            else
            {
                // A source that can clip itself is asked to do so. Otherwise the operating-system
                // clipper wraps it. The cast reference is disposed either way.
                var sourceCreateClipperRef = source.TryCastOrCreateRefUnsafe<IBitmapSourceCreateClipper>();

                try
                {
                    // Ref is null when the source does not implement IBitmapSourceCreateClipper,
                    // and that routes it to the inner factory's clipper.
                    return sourceCreateClipperRef.Ref is not null
                        ? sourceCreateClipperRef.Ref.CreateClipper(rect)
                        : new WicBitmapClipper(InnerRef, source, rect);
                }
                finally
                {
                    sourceCreateClipperRef.Dispose();
                }
            }
        }
        /// <summary>
        /// Identity requests and solid-color sources skip the operating-system flip-rotator.
        /// Everything else is wrapped around one.
        /// </summary>
        public override IBitmapSource CreateBitmapFlipRotator(IBitmapSource source, BitmapTransformOptions options)
        {
            // No flags means the identity transform, so the result is a new reference to the
            // source.
            if (options == 0)
            {
                return source.CreateRef();
            }
            else if (source.IsSolidColorBitmapSource(out var color))
            {
                // For example, a 640x480 solid source with Rotate90 set, with or without a flip
                // flag, becomes 480x640.
                var srcSize = source.Size;
                // Only Rotate90 swaps the dimensions. Flips keep the same size.
                var dstSize = options.HasFlag(BitmapTransformOptions.Rotate90)
                    ? new SizeInt32(srcSize.Height, srcSize.Width)
                    : srcSize;
                var dstPixelFormat = source.PixelFormat;
                var newSource = SolidColorBitmapSource.Create(dstSize, in dstPixelFormat, color.AsSpan(), source);
                color.Dispose();
                return newSource;
            }
            else
            {
                return new WicBitmapFlipRotator(InnerRef, source, options);
            }
        }

        /// <summary>
        /// Only sRGB and Adobe RGB contexts are cached and wrapped. Every other EXIF color space
        /// passes straight through.
        /// </summary>
        public override IColorContext CreateColorContext(ExifColorSpace exifColorSpace)
        {
            switch (exifColorSpace)
            {
                case ExifColorSpace.Srgb:

                    // The sRGB and Adobe RGB contexts are created once per factory and shared, and
                    // each caller gets its own reference. Both are released in Dispose.
                    if (srgbColorContext is null)
                    {
                        // The using releases this local reference right after wrapping, so the
                        // wrapper keeps the inner context alive through its own reference.
                        using var innerColorContext = InnerRef.CreateColorContext(ExifColorSpace.Srgb);
                        srgbColorContext = ColorContextWrapper.Create(innerColorContext);
                    }

                    // The caller disposes the returned reference. The cached one stays until the
                    // factory is disposed.
                    return srgbColorContext.CreateRef();

                case ExifColorSpace.AdobeRgb:

                    if (adobeRgbColorContext is null)
                    {
                        using var innerColorContext = InnerRef.CreateColorContext(ExifColorSpace.AdobeRgb);
                        adobeRgbColorContext = ColorContextWrapper.Create(innerColorContext);
                    }

                    return adobeRgbColorContext.CreateRef();

                default:

                    // Other EXIF color spaces come back unwrapped from the inner factory.
                    return InnerRef.CreateColorContext(exifColorSpace);
            }
        }

        /// <summary>
        /// A new, uninitialized context is wrapped on every call. The wrapper refreshes its cached
        /// profile data when one of its Initialize methods is called later.
        /// </summary>
        public override IColorContext CreateColorContext()
        {
            using var innerColorContext = InnerRef.CreateColorContext();
            return ColorContextWrapper.Create(innerColorContext);
        }

        /// <summary>
        /// The profile bytes go to the inner factory. The wrapper's cached bytes stay null unless
        /// the inner context reports itself as an EXIF color-space context.
        /// </summary>
        public override IColorContext CreateColorContext(ReadOnlySpan<byte> profileBytes)
        {
            using var innerColorContext = InnerRef.CreateColorContext(profileBytes);
            return ColorContextWrapper.Create(innerColorContext);
        }

        /// <summary>
        /// Inner components are listed first, skipping any ID a provider overrides, followed by
        /// every provider's own components. An overridden ID therefore appears once, from its
        /// provider.
        /// </summary>
        public override IEnumerable<IImagingComponentInfo> CreateComponentEnumerator(
            ImagingComponentType componentTypes,
            ImagingComponentEnumerateOptions options = default)
        {
            // This is an iterator, so nothing runs until the caller enumerates. The lock is taken
            // once per inner item through IsComponentOverridden rather than held across yields.
            foreach (var innerComponentInfo in InnerRef.CreateComponentEnumerator(componentTypes, options))
            {
                if (!IsComponentOverridden(innerComponentInfo.ComponentID))
                {
                    // The handle owns the inner info, so WrapComponentInfo either passes that
                    // ownership on or releases it.
                    yield return WrapComponentInfo(RefHandle.Create(innerComponentInfo, ownsRef: true));
                }
                else
                {
                    // Info objects that are skipped are disposed, because the inner enumerator
                    // hands over ownership.
                    innerComponentInfo.Dispose();
                }
            }

            // The provider list is snapshotted when this loop starts, which is after every inner
            // item has been yielded.
            foreach (var componentProvider in ComponentProviders)
            {
                foreach (var providerComponentInfo in componentProvider.EnumerateComponentInfos(componentTypes))
                {
                    // Provider components are filtered by disabled or untrusted status here. Inner
                    // components are already filtered by the inner enumerator, which receives the
                    // options.
                    if (!IsIncludedByEnumerateOptions(providerComponentInfo, options))
                    {
                        providerComponentInfo.Dispose();
                        continue;
                    }

                    // Provider infos are yielded unwrapped, and the caller then disposes each one.
                    yield return providerComponentInfo;
                }
            }
        }

        /// <summary>
        /// A component marked both disabled and untrusted needs both include flags. For example,
        /// with IncludeDisabled alone, a disabled, untrusted component passes the first test and
        /// fails the second.
        /// </summary>
        private static bool IsIncludedByEnumerateOptions(IImagingComponentInfo componentInfo, ImagingComponentEnumerateOptions options)
        {
            var signing = componentInfo.SigningStatus;

            if (signing.HasFlag(ImagingComponentSigning.Disabled) &&
                !options.HasFlag(ImagingComponentEnumerateOptions.IncludeDisabled))
            {
                return false;
            }

            if (signing.HasFlag(ImagingComponentSigning.Untrusted) &&
                !options.HasFlag(ImagingComponentEnumerateOptions.IncludeUntrusted))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// IDs claimed by a provider are answered by that provider alone. Every other ID goes to
        /// the inner factory, and its result is wrapped.
        /// </summary>
        public override IImagingComponentInfo CreateComponentInfo(in ImagingComponentID componentID)
        {
            var componentProvider = GetComponentProvider(in componentID);

            if (componentProvider is not null)
            {
                // A provider that claimed this ID through ContainsComponent must then create it. A
                // refusal is treated as an internal error instead of falling back to the inner
                // factory.
                if (!componentProvider.TryCreateComponentInfo(in componentID, out var componentInfo))
                {
                    throw new InternalErrorException($"The component provider for {componentID} declined {nameof(ImagingComponentProvider.TryCreateComponentInfo)}");
                }
                else
                {
                    return componentInfo;
                }
            }
            else
            {
                // The inner info is handed over in an owning handle, so WrapComponentInfo decides
                // whether to keep it or release it.
                return WrapComponentInfo(RefHandle.Create(InnerRef.CreateComponentInfo(componentID), ownsRef: true));
            }
        }

        /// <summary>
        /// Only COM-backed info objects are wrapped, with the first interface that matches deciding
        /// the wrapper type. Objects that are not COM-backed, and COM ones matching none of these
        /// interfaces, are returned as they are.
        /// </summary>
        private static IImagingComponentInfo WrapComponentInfo(RefHandle<IImagingComponentInfo> componentInfo)
        {
            // Only COM-backed infos need wrapping. Anything else already implements the interfaces
            // directly and can be returned as it is.
            using var maybeComObjectRef = componentInfo.Ref.TryCastOrCreateRef<IComObjectRef>();
            if (!maybeComObjectRef.HasRef)
            {
                // This is a user-created component. We can return it as-is.
                return componentInfo.DetachOrCreateRef();
            }

            // Pixel-format info is tested first, then decoder info and encoder info. An object
            // implementing several takes the first matching wrapper.
            using var maybePixelFormatInfoRef = componentInfo.Ref.TryCastOrCreateRef<IPixelFormatInfo>();
            if (maybePixelFormatInfoRef.HasRef)
            {
                // When the cast produced a separate reference, the original handle is no longer
                // needed. The wrapper takes its own reference from the cast result before the
                // using block releases that result.
                if (maybePixelFormatInfoRef.OwnsRef)
                {
                    componentInfo.Dispose();
                }

                return new PixelFormatInfoWrapper(maybePixelFormatInfoRef.Ref);
            }

            using var maybeBitmapDecoderInfoRef = componentInfo.Ref.TryCastOrCreateRef<IBitmapDecoderInfo>();
            if (maybeBitmapDecoderInfoRef.HasRef)
            {
                if (maybeBitmapDecoderInfoRef.OwnsRef)
                {
                    componentInfo.Dispose();
                }

                // Same ownership handling as the pixel-format case. The result is a decoder info
                // wrapper whose CreateInstance also returns wrapped decoders.
                return new BitmapDecoderInfoWrapper(maybeBitmapDecoderInfoRef.Ref);
            }

            using var maybeBitmapEncoderInfoRef = componentInfo.Ref.TryCastOrCreateRef<IBitmapEncoderInfo>();
            if (maybeBitmapEncoderInfoRef.HasRef)
            {
                if (maybeBitmapEncoderInfoRef.OwnsRef)
                {
                    componentInfo.Dispose();
                }

                // Encoder infos are wrapped so that their CreateInstance returns wrapped encoders.
                return new BitmapEncoderInfoWrapper(maybeBitmapEncoderInfoRef.Ref);
            }

            // A COM object of any other info kind is returned unwrapped, through the same handle
            // call used for objects that are not COM-backed.
            return componentInfo.DetachOrCreateRef();
        }

        /// <summary>
        /// The stream goes to each provider first. The preferred vendor is given only to the inner
        /// factory.
        /// </summary>
        public override IBitmapDecoder CreateDecoder(
            Stream stream,
            BitmapDecodeOptions metadataOptions = default,
            in ContainerFormat? containerFormat = default,
            in VendorID? preferredVendor = default)
        {
            // Providers get the first chance in registration order. The first one to accept
            // produces the decoder, and the rest are never asked.
            foreach (var componentProvider in ComponentProviders)
            {
                // Providers receive this factory, not the inner one, so any objects they request
                // from it pass through these overrides too.
                if (componentProvider.TryCreateDecoder(this, stream, metadataOptions, in containerFormat, out var decoder))
                {
                    return decoder;
                }
            }

            // The inner decoder is wrapped so its frames and color contexts also come back
            // wrapped.
            using var innerDecoder = InnerRef.CreateDecoder(stream, metadataOptions, in containerFormat, in preferredVendor);
            return new BitmapDecoderWrapper(innerDecoder);
        }

        /// <summary>
        /// Same provider-first order as the stream overload, for a decoder that will be initialized
        /// later.
        /// </summary>
        public override IBitmapDecoder CreateDecoder(
            in ContainerFormat containerFormat,
            in VendorID? preferredVendor = default)
        {
            foreach (var componentProvider in ComponentProviders)
            {
                if (componentProvider.TryCreateDecoder(this, in containerFormat, out var decoder))
                {
                    return decoder;
                }
            }

            // The inner decoder's local reference is released once the wrapper holds its own.
            using var innerDecoder = InnerRef.CreateDecoder(in containerFormat, in preferredVendor);
            return new BitmapDecoderWrapper(innerDecoder);
        }

        /// <summary>
        /// Decoder infos from a provider come back as they are. Only the inner factory's decoder
        /// infos are wrapped.
        /// </summary>
        public override IBitmapDecoderInfo CreateDecoderInfo(
            in ContainerFormat containerFormat,
            in VendorID? preferredVendor = default)
        {
            foreach (var componentProvider in ComponentProviders)
            {
                if (componentProvider.TryCreateDecoderInfo(in containerFormat, out var decoderInfo))
                {
                    return decoderInfo;
                }
            }

            using var innerDecoderInfo = InnerRef.CreateDecoderInfo(in containerFormat, in preferredVendor);
            return new BitmapDecoderInfoWrapper(innerDecoderInfo);
        }

        /// <summary>
        /// Unlike decoders, provider encoders are wrapped too, so EncoderInfo and the other members
        /// go through BitmapEncoderWrapper on both paths.
        /// </summary>
        public override IBitmapEncoder CreateEncoder(
            Stream stream,
            in ContainerFormat containerFormat,
            in VendorID? preferredVendor = default)
        {
            foreach (var componentProvider in ComponentProviders)
            {
                if (componentProvider.TryCreateEncoder(this, stream, in containerFormat, out var encoder))
                {
                    // The wrapper takes its own reference, so the provider's encoder reference is
                    // released once the wrapper has been built.
                    using (encoder)
                    {
                        return new BitmapEncoderWrapper(encoder);
                    }
                }
            }

            using var innerEncoder = InnerRef.CreateEncoder(stream, in containerFormat, in preferredVendor);
            return new BitmapEncoderWrapper(innerEncoder);
        }

        /// <summary>
        /// Same as the stream overload, for an encoder that is given its stream later.
        /// </summary>
        public override IBitmapEncoder CreateEncoder(
            in ContainerFormat containerFormat,
            in VendorID? preferredVendor = default)
        {
            foreach (var componentProvider in ComponentProviders)
            {
                if (componentProvider.TryCreateEncoder(this, in containerFormat, out var encoder))
                {
                    using (encoder)
                    {
                        return new BitmapEncoderWrapper(encoder);
                    }
                }
            }

            using var innerEncoder = InnerRef.CreateEncoder(in containerFormat, in preferredVendor);
            return new BitmapEncoderWrapper(innerEncoder);
        }

        /// <summary>
        /// Encoder info follows the decoder info pattern: provider results come back unwrapped and
        /// inner results are wrapped.
        /// </summary>
        public override IBitmapEncoderInfo CreateEncoderInfo(
            in ContainerFormat containerFormat,
            in VendorID? preferredVendor = default)
        {
            foreach (var componentProvider in ComponentProviders)
            {
                if (componentProvider.TryCreateEncoderInfo(in containerFormat, out var encoderInfo))
                {
                    return encoderInfo;
                }
            }

            using var innerEncoderInfo = InnerRef.CreateEncoderInfo(in containerFormat, in preferredVendor);
            return new BitmapEncoderInfoWrapper(innerEncoderInfo);
        }

        /// <summary>
        /// Property bags are never wrapped, whether they come from a provider or from the inner
        /// factory.
        /// </summary>
        public override IPropertyBag2 CreateEncoderPropertyBag(IEnumerable<KeyValuePair<string, object?>> properties)
        {
            foreach (var componentProvider in ComponentProviders)
            {
                if (componentProvider.TryCreateEncoderPropertyBag(properties, out var propertyBag))
                {
                    return propertyBag;
                }
            }

            return InnerRef.CreateEncoderPropertyBag(properties);
        }

        /// <summary>
        /// Palettes are always produced by the inner factory. This method only shrinks the input
        /// until its pixel data is small enough. Step 20 means full size, and each lower step keeps
        /// step/20 of each dimension, so step 19 is 95% and step 10 is half.
        /// </summary>
        public override IPalette CreatePaletteFromBitmap(IBitmapSource bitmap, int colorCount, bool addTransparentColor)
        {
            var size = bitmap.Size;
            var pixelFormat = bitmap.PixelFormat;
            int bitsPerPixel = pixelFormat.GetBitsPerPixel();
            // Created at most once, on the first reduced step, and reused by every step after it.
            IBitmapSource? bufferedBitmap = null;

            // Try progressively smaller versions of the image until one is small enough
            for (int step = 20; step >= 1; --step)
            {
                // The long arithmetic keeps width*step from overflowing int before the division.
                // The checked cast turns any remaining overflow into an OverflowException, which
                // is then caught below and moves on to the next step.
                int scaledWidth = checked((int)((long)size.Width * step / 20));
                // For example, a height of 1000 pixels at step 7 gives 1000*7/20 = 350.
                int scaledHeight = checked((int)((long)size.Height * step / 20));

                // Palette generation is attempted only when the candidate image's pixel data fits
                // in 1.5 billion bytes, rounding bits up to whole bytes. For example, 40000x40000
                // at 32bpp is 6.4 billion bytes, so steps 20 down to 10 are skipped and step 9
                // (18000x18000, about 1.3 billion bytes) is the first tried.
                if (checked((long)scaledWidth * scaledHeight * bitsPerPixel + 7) / 8 <= 1_500_000_000L)
                {
                    IPalette palette;

                    try
                    {
                        // At full size the original bitmap goes straight to the inner factory,
                        // with no buffering or scaling.
                        if (step == 20)
                        {
                            palette = InnerRef.CreatePaletteFromBitmap(bitmap, colorCount, addTransparentColor);
                        }
                        else
                        {
                            // The source is buffered once, on the first reduced step, and reused
                            // by every later step, so it is not copied again on each iteration.
                            bufferedBitmap ??= this.CreateBufferedBitmap(bitmap, null, false);
                            // Nearest-neighbor is used so every sampled pixel is an existing
                            // source color and no blended colors enter the palette.
                            using var scaledBitmap = (bufferedBitmap ?? bitmap).CreateScaler(scaledWidth, scaledHeight, BitmapInterpolationMode.NearestNeighbor);
                            // The scaled view is released when this iteration's block ends, after
                            // the palette has been built from it.
                            palette = InnerRef.CreatePaletteFromBitmap(scaledBitmap, colorCount, addTransparentColor);
                        }
                    }
                    catch (Exception ex) when (ex is OverflowException || ex is DivideByZeroException)
                    {
                        // Only an overflow or division by zero thrown inside the try moves on to
                        // the next step. Any other failure propagates to the caller.
                        continue;
                    }

                    // The buffered copy is released only after a palette has been produced.
                    bufferedBitmap?.Dispose();
                    return palette;
                }
            }

            // Reached only when no step from 20 down to 1 produced a palette.
            throw new ArgumentOutOfRangeException(
                nameof(bitmap),
                $"Could not generate a palette -- image is too large ({bitmap.Size.Width}x{bitmap.Size.Height} {bitmap.PixelFormat.GetName()})");
        }

        /// <summary>
        /// Providers are tried first. A provider receives the vendor but not the creation options.
        /// </summary>
        public override IMetadataReader CreateMetadataReader(
            Stream stream,
            in MetadataFormat metadataFormat,
            in VendorID? vendor = default,
            MetadataCreationOptions options = default)
        {
            foreach (var componentProvider in ComponentProviders)
            {
                if (componentProvider.TryCreateMetadataReader(stream, in metadataFormat, in vendor, out var reader))
                {
                    return reader;
                }
            }

            // The creation options reach only the inner factory.
            return InnerRef.CreateMetadataReader(stream, in metadataFormat, in vendor, options);
        }

        public override IMetadataWriter CreateMetadataWriter(
            in MetadataFormat metadataFormat,
            in VendorID? vendor = default,
            MetadataCreationOptions options = default)
        {
            // Vendor and options are passed only to the inner factory, not to providers.
            foreach (var componentProvider in ComponentProviders)
            {
                if (componentProvider.TryCreateMetadataWriter(in metadataFormat, out var writer))
                {
                    return writer;
                }
            }

            return InnerRef.CreateMetadataWriter(in metadataFormat, in vendor, options);
        }

        /// <summary>
        /// A provider may claim the conversion for any reader, including one made by the inner
        /// factory.
        /// </summary>
        public override IMetadataWriter CreateMetadataWriterFromReader(
            IMetadataReader reader,
            in VendorID? vendor = default)
        {
            foreach (var componentProvider in ComponentProviders)
            {
                if (componentProvider.TryCreateMetadataWriterFromReader(reader, out var writer))
                {
                    return writer;
                }
            }

            return InnerRef.CreateMetadataWriterFromReader(reader, in vendor);
        }

        /// <summary>
        /// Query writers are returned as created, with no wrapping on either path.
        /// </summary>
        public override IMetadataQueryWriter CreateQueryWriter(
            in MetadataFormat metadataFormat,
            in VendorID? preferredVendor = default)
        {
            foreach (var componentProvider in ComponentProviders)
            {
                if (componentProvider.TryCreateQueryWriter(in metadataFormat, out var queryWriter))
                {
                    return queryWriter;
                }
            }

            return InnerRef.CreateQueryWriter(in metadataFormat, in preferredVendor);
        }

        public override IMetadataQueryWriter CreateQueryWriterFromReader(
            IMetadataQueryReader queryReader,
            in VendorID? preferredVendor = default)
        {
            foreach (var componentProvider in ComponentProviders)
            {
                if (componentProvider.TryCreateQueryWriterFromReader(queryReader, out var queryWriter))
                {
                    return queryWriter;
                }
            }

            return InnerRef.CreateQueryWriterFromReader(queryReader, in preferredVendor);
        }

        /// <summary>
        /// Same provider-first order. The block reader passed in may be one of the proxy classes
        /// below.
        /// </summary>
        public override IMetadataQueryReader CreateQueryReaderFromBlockReader(IMetadataBlockReader blockReader)
        {
            foreach (var componentProvider in ComponentProviders)
            {
                if (componentProvider.TryCreateQueryReaderFromBlockReader(blockReader, out var queryReader))
                {
                    return queryReader;
                }
            }

            return InnerRef.CreateQueryReaderFromBlockReader(blockReader);
        }

        /// <summary>
        /// Mirror of the block-reader overload, for block writers.
        /// </summary>
        public override IMetadataQueryWriter CreateQueryWriterFromBlockWriter(IMetadataBlockWriter blockWriter)
        {
            foreach (var componentProvider in ComponentProviders)
            {
                if (componentProvider.TryCreateQueryWriterFromBlockWriter(blockWriter, out var queryWriter))
                {
                    return queryWriter;
                }
            }

            return InnerRef.CreateQueryWriterFromBlockWriter(blockWriter);
        }

        /// <summary>
        /// Every property reads the inner info on each call, and nothing is cached. Decoders
        /// created from it are wrapped so their frames and color contexts come back wrapped.
        /// </summary>
        private sealed class BitmapDecoderInfoWrapper
            : ComObjectRefWrapper<IBitmapDecoderInfo>,
            IBitmapDecoderInfo
        {
            public BitmapDecoderInfoWrapper(IBitmapDecoderInfo bitmapDecoderInfo)
                : base(bitmapDecoderInfo)
            {
            }

            public IReadOnlyList<BitmapPattern> Patterns => InnerRef.Patterns;
            public bool SupportsAnimation => InnerRef.SupportsAnimation;
            public bool SupportsChromaKey => InnerRef.SupportsChromaKey;
            public bool SupportsLossless => InnerRef.SupportsLossless;
            public bool SupportsMultiframe => InnerRef.SupportsMultiframe;
            public string ColorManagementVersion => InnerRef.ColorManagementVersion;
            public ContainerFormat ContainerFormat => InnerRef.ContainerFormat;
            public string DeviceManufacturer => InnerRef.DeviceManufacturer;
            public IReadOnlyList<string> DeviceModels => InnerRef.DeviceModels;
            public IReadOnlyList<string> FileExtensions => InnerRef.FileExtensions;
            public IReadOnlyList<string> MimeTypes => InnerRef.MimeTypes;
            public IReadOnlyList<PixelFormat> PixelFormats => InnerRef.PixelFormats;
            public string Author => InnerRef.Author;
            public ImagingComponentID ComponentID => InnerRef.ComponentID;
            public ImagingComponentType ComponentType => InnerRef.ComponentType;
            public string FriendlyName => InnerRef.FriendlyName;
            public ImagingComponentSigning SigningStatus => InnerRef.SigningStatus;
            public string SpecificationVersion => InnerRef.SpecificationVersion;
            public VendorID Vendor => InnerRef.Vendor;
            public string Version => InnerRef.Version;

            public IBitmapDecoder CreateInstance()
            {
                // The inner decoder's local reference is released after the wrapper holds its own.
                using var decoderRef = InnerRef.CreateInstance();
                return new BitmapDecoderWrapper(decoderRef);
            }

            /// <summary>
            /// Same as above, with the stream and cache options passed through so the decoder is
            /// initialized at once.
            /// </summary>
            public IBitmapDecoder CreateInstance(Stream stream, BitmapDecodeOptions cacheOptions = default)
            {
                using var decoderRef = InnerRef.CreateInstance(stream, cacheOptions);
                return new BitmapDecoderWrapper(decoderRef);
            }

            public bool MatchesPattern(Stream stream)
            {
                return InnerRef.MatchesPattern(stream);
            }

            public BitmapDecoderCapabilities QueryCapability(Stream stream)
            {
                return InnerRef.QueryCapability(stream);
            }

            public bool MatchesMimeType(string mimeType) => InnerRef.MatchesMimeType(mimeType);
        }

        /// <summary>
        /// Caches three views over the inner decoder, each built on first use. The color-context
        /// and frame lists are thrown away on Initialize, while the decoder-info wrapper is kept.
        /// </summary>
        private sealed class BitmapDecoderWrapper
            : ComObjectRefWrapper<IBitmapDecoder>, 
            IBitmapDecoder
        {
            /// <summary>
            /// Built on the first read of DecoderInfo and kept for the decoder's lifetime.
            /// </summary>
            private BitmapDecoderInfoWrapper? bitmapDecoderInfo = null;
            /// <summary>
            /// Null until ColorContexts is first read, and reset to null by Initialize.
            /// </summary>
            private ReadOnlyObjectRefSelectorList<IColorContext, IColorContext>? colorContexts = null;
            /// <summary>
            /// Null until Frames is first read, and reset to null by Initialize.
            /// </summary>
            private ReadOnlyObjectRefSelectorList<IBitmapFrameDecode, IBitmapFrameDecode>? frames = null;

            public BitmapDecoderWrapper(IBitmapDecoder bitmapDecoder)
                : base(bitmapDecoder)
            {
            }

            /// <summary>
            /// Releases all three cached views before the base class runs its own cleanup.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                DisposableUtil.Free(ref bitmapDecoderInfo, disposing);
                DisposableUtil.Free(ref colorContexts, disposing);
                DisposableUtil.Free(ref frames, disposing);
                base.Dispose(disposing);
            }

            public ContainerFormat ContainerFormat => InnerRef.ContainerFormat;

            /// <summary>
            /// The wrapped list is created on first access and kept until Initialize or Dispose.
            /// </summary>
            public IReadOnlyList<IColorContext> ColorContexts =>
                colorContexts ?? (colorContexts = CreateColorContextsSelector());

            /// <summary>
            /// Each inner color context is mapped through ColorContextWrapper.Create, which reuses
            /// an existing wrapper's inner object instead of nesting wrappers.
            /// </summary>
            private ReadOnlyObjectRefSelectorList<IColorContext, IColorContext> CreateColorContextsSelector()
            {
                return new ReadOnlyObjectRefSelectorList<IColorContext, IColorContext>(
                    InnerRef.ColorContexts,
                    cc => ColorContextWrapper.Create(cc));
            }

            public IBitmapDecoderInfo DecoderInfo =>
                bitmapDecoderInfo ?? (bitmapDecoderInfo = new BitmapDecoderInfoWrapper(InnerRef.DecoderInfo));

            public IReadOnlyList<IBitmapFrameDecode> Frames =>
                frames ?? (frames = CreateFramesSelector());

            private ReadOnlyObjectRefSelectorList<IBitmapFrameDecode, IBitmapFrameDecode> CreateFramesSelector()
            {
                // Each inner frame is mapped through CreateFrameWrapper, so RAW frames get the
                // develop-capable wrapper.
                return new ReadOnlyObjectRefSelectorList<IBitmapFrameDecode, IBitmapFrameDecode>(
                    InnerRef.Frames,
                    CreateFrameWrapper);
            }

            /// <summary>
            /// A frame that also implements IDevelopRaw gets DevelopRawWrapper, and any other frame
            /// gets BitmapFrameDecodeWrapper.
            /// </summary>
            private IBitmapFrameDecode CreateFrameWrapper(IBitmapFrameDecode frame)
            {
                // RAW frames get a wrapper that also exposes the develop settings. The cast
                // reference is released after the wrapper takes its own.
                var developRefRef = frame.TryCastOrCreateRefUnsafe<IDevelopRaw>();

                try
                {
                    return developRefRef.Ref is not null
                        ? new DevelopRawWrapper(developRefRef.Ref)
                        : new BitmapFrameDecodeWrapper(frame);
                }
                finally
                {
                    developRefRef.Dispose();
                }
            }

            /// <summary>
            /// Metadata, palette, preview and thumbnail are returned unwrapped, straight from the
            /// inner decoder.
            /// </summary>
            public IMetadataQueryReader Metadata => InnerRef.Metadata;
            public IPalette Palette => InnerRef.Palette;
            public IBitmapSource Preview => InnerRef.Preview;
            public IBitmapSource Thumbnail => InnerRef.Thumbnail;

            public BitmapDecoderCapabilities QueryCapability(Stream stream)
            {
                return InnerRef.QueryCapability(stream);
            }

            /// <summary>
            /// Cached lists from a previous stream are dropped before re-initializing, so they are
            /// rebuilt from the new state. The cached decoder info is kept.
            /// </summary>
            public void Initialize(Stream stream, BitmapDecodeOptions cacheOptions)
            {
                // After these are freed, the next read of ColorContexts or Frames rebuilds the
                // list from the re-initialized decoder.
                DisposableUtil.Free(ref colorContexts);
                DisposableUtil.Free(ref frames);

                InnerRef.Initialize(stream, cacheOptions);
            }
        }

        /// <summary>
        /// A frame wrapper that also forwards every RAW develop setting to the inner IDevelopRaw
        /// object.
        /// </summary>
        private sealed class DevelopRawWrapper
            : BitmapFrameDecodeWrapper, IDevelopRaw
        {
            /// <summary>
            /// Develop members go through this reference, while frame members go through the base
            /// class's reference.
            /// </summary>
            private IDevelopRaw innerRef;

            public DevelopRawWrapper(IDevelopRaw developRaw)
                : base(developRaw)
            {
                // A separate IDevelopRaw reference is held next to the base class's frame
                // reference and is released in Dispose.
                this.innerRef = developRaw.CreateRef();
            }

            /// <summary>
            /// Releases the develop reference before the base class releases its frame reference.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                DisposableUtil.Free(ref innerRef, disposing);
                base.Dispose(disposing);
            }

            private IDevelopRaw InnerRef => innerRef;
            /// <summary>
            /// Each setter writes straight through to the inner object. Nothing is cached here, so
            /// reads always reflect the inner state.
            /// </summary>
            public double Contrast { get => InnerRef.Contrast; set => InnerRef.Contrast = value; }
            public double ExposureCompensation { get => InnerRef.ExposureCompensation; set => InnerRef.ExposureCompensation = value; }
            public double Gamma { get => InnerRef.Gamma; set => InnerRef.Gamma = value; }
            public KelvinRangeInfo KelvinRangeInfo => InnerRef.KelvinRangeInfo;
            public NamedWhitePoint NamedWhitePoint { get => InnerRef.NamedWhitePoint; set => InnerRef.NamedWhitePoint = value; }
            public double NoiseReduction { get => InnerRef.NoiseReduction; set => InnerRef.NoiseReduction = value; }
            public RawRenderMode RenderMode { get => InnerRef.RenderMode; set => InnerRef.RenderMode = value; }
            public RawCapabilitiesInfo RawCapabilitiesInfo => InnerRef.RawCapabilitiesInfo;
            public double Rotation { get => InnerRef.Rotation; set => InnerRef.Rotation = value; }
            public double Saturation { get => InnerRef.Saturation; set => InnerRef.Saturation = value; }
            public double Sharpness { get => InnerRef.Sharpness; set => InnerRef.Sharpness = value; }
            public double Tint { get => InnerRef.Tint; set => InnerRef.Tint = value; }
            public IReadOnlyList<RawToneCurvePoint> ToneCurve { get => InnerRef.ToneCurve; set => InnerRef.ToneCurve = value; }
            public int WhitePointKelvin { get => InnerRef.WhitePointKelvin; set => InnerRef.WhitePointKelvin = value; }
            public WhitePointRgb WhitePointRgb { get => InnerRef.WhitePointRgb; set => InnerRef.WhitePointRgb = value; }
            /// <summary>
            /// Parameter sets, the destination color context and the callback are passed through
            /// unwrapped.
            /// </summary>
            public IPropertyBag2 GetCurrentParameterSet() => InnerRef.GetCurrentParameterSet();
            public void LoadParameterSet(RawParameterSet parameterSet) => InnerRef.LoadParameterSet(parameterSet);
            public void SetDestinationColorContext(IColorContext colorContext) => InnerRef.SetDestinationColorContext(colorContext);
            public void SetNotificationCallback(IDevelopRawNotificationCallback callback) => InnerRef.SetNotificationCallback(callback);

            /// <summary>
            /// Routes the IBitmapSource interface call to the public CopyPixels inherited from
            /// BitmapFrameDecodeWrapper.
            /// </summary>
            unsafe void IBitmapSource.CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect)
                => CopyPixels(pBuffer, bufferStride, bufferSize, srcRect);
        }

        /// <summary>
        /// Not sealed, because DevelopRawWrapper derives from it. Only the color contexts are
        /// wrapped, and all other members are forwarded.
        /// </summary>
        private class BitmapFrameDecodeWrapper
            : ComObjectRefWrapper<IBitmapFrameDecode>,
            IBitmapFrameDecode
        {
            /// <summary>
            /// Wrapped list of the frame's color contexts, built on first read and released in
            /// Dispose.
            /// </summary>
            private ReadOnlyObjectRefSelectorList<IColorContext, IColorContext>? colorContexts = null;

            public BitmapFrameDecodeWrapper(IBitmapFrameDecode bitmapFrameDecode)
                : base(bitmapFrameDecode)
            {
            }

            protected override void Dispose(bool disposing)
            {
                DisposableUtil.Free(ref colorContexts, disposing);
                base.Dispose(disposing);
            }

            /// <summary>
            /// Built on first read and then reused. This wrapper has no Initialize, so the list is
            /// never reset.
            /// </summary>
            public IReadOnlyList<IColorContext> ColorContexts =>
                colorContexts ?? (colorContexts = CreateColorContextsSelector());

            private ReadOnlyObjectRefSelectorList<IColorContext, IColorContext> CreateColorContextsSelector()
            {
                return new ReadOnlyObjectRefSelectorList<IColorContext, IColorContext>(
                    InnerRef.ColorContexts,
                    cc => ColorContextWrapper.Create(cc));
            }

            /// <summary>
            /// Metadata and thumbnail come back unwrapped.
            /// </summary>
            public IMetadataQueryReader Metadata => InnerRef.Metadata;
            public IBitmapSource Thumbnail => InnerRef.Thumbnail;

            public SizeInt32 Size => InnerRef.Size;
            public Vector2Double Resolution => InnerRef.Resolution;
            public PixelFormat PixelFormat => InnerRef.PixelFormat;
            /// <summary>
            /// Buffer, stride, size and the optional rectangle are forwarded unchanged, and a null
            /// rectangle is passed on as null.
            /// </summary>
            public unsafe void CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect) => InnerRef.CopyPixels(pBuffer, bufferStride, bufferSize, srcRect);
            public IPalette? GetPalette() => InnerRef.GetPalette();
            unsafe void IBitmapSource.CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect) => CopyPixels(pBuffer, bufferStride, bufferSize, srcRect);
        }

        /// <summary>
        /// Mirror of the decoder info wrapper: every property is forwarded, and encoders it creates
        /// are wrapped.
        /// </summary>
        private sealed class BitmapEncoderInfoWrapper
            : ComObjectRefWrapper<IBitmapEncoderInfo>,
            IBitmapEncoderInfo
        {
            public BitmapEncoderInfoWrapper(IBitmapEncoderInfo bitmapEncoderInfo)
                : base(bitmapEncoderInfo)
            {
            }

            public bool SupportsAnimation => InnerRef.SupportsAnimation;
            public bool SupportsChromaKey => InnerRef.SupportsChromaKey;
            public bool SupportsLossless => InnerRef.SupportsLossless;
            public bool SupportsMultiframe => InnerRef.SupportsMultiframe;
            public string ColorManagementVersion => InnerRef.ColorManagementVersion;
            public ContainerFormat ContainerFormat => InnerRef.ContainerFormat;
            public string DeviceManufacturer => InnerRef.DeviceManufacturer;
            public IReadOnlyList<string> DeviceModels => InnerRef.DeviceModels;
            public IReadOnlyList<string> FileExtensions => InnerRef.FileExtensions;
            public IReadOnlyList<string> MimeTypes => InnerRef.MimeTypes;
            public IReadOnlyList<PixelFormat> PixelFormats => InnerRef.PixelFormats;
            public string Author => InnerRef.Author;
            public ImagingComponentID ComponentID => InnerRef.ComponentID;
            public ImagingComponentType ComponentType => InnerRef.ComponentType;
            public string FriendlyName => InnerRef.FriendlyName;
            public ImagingComponentSigning SigningStatus => InnerRef.SigningStatus;
            public string SpecificationVersion => InnerRef.SpecificationVersion;
            public VendorID Vendor => InnerRef.Vendor;
            public string Version => InnerRef.Version;

            public IBitmapEncoder CreateInstance()
            {
                using var encoderRef = InnerRef.CreateInstance();
                return new BitmapEncoderWrapper(encoderRef);
            }

            /// <summary>
            /// Encoders created from a stream are wrapped the same way, and the local reference is
            /// released afterwards.
            /// </summary>
            public IBitmapEncoder CreateInstance(Stream stream)
            {
                using var encoderRef = InnerRef.CreateInstance(stream);
                return new BitmapEncoderWrapper(encoderRef);
            }

            public bool MatchesMimeType(string mimeType) => InnerRef.MatchesMimeType(mimeType);
        }

        private sealed partial class BitmapEncoderWrapper
            : ComObjectRefWrapper<IBitmapEncoder>,
            IBitmapEncoder
        {
            /// <summary>
            /// Wrapped encoder info, created on the first read of EncoderInfo and released in
            /// Dispose.
            /// </summary>
            private BitmapEncoderInfoWrapper? bitmapEncoderInfo = null;

            public BitmapEncoderWrapper(IBitmapEncoder bitmapEncoder)
                : base(bitmapEncoder)
            {
            }

            protected override void Dispose(bool disposing)
            {
                DisposableUtil.Free(ref bitmapEncoderInfo, disposing);
                base.Dispose(disposing);
            }

            public ContainerFormat ContainerFormat => InnerRef.ContainerFormat;
            public IBitmapEncoderInfo EncoderInfo => bitmapEncoderInfo ?? (bitmapEncoderInfo = new BitmapEncoderInfoWrapper(InnerRef.EncoderInfo));
            public IMetadataQueryWriter Metadata => InnerRef.Metadata;
            /// <summary>
            /// Initialize, Commit and the setters are forwarded as they are. Color contexts given
            /// to SetColorContexts are not unwrapped first.
            /// </summary>
            public void Initialize(Stream stream) => InnerRef.Initialize(stream);
            public void Commit() => InnerRef.Commit();
            public void SetColorContexts(ReadOnlySpan<IColorContext> colorContexts) => InnerRef.SetColorContexts(colorContexts);
            public void SetPalette(IPalette palette) => InnerRef.SetPalette(palette);
            public void SetPreview(IBitmapSource preview) => InnerRef.SetPreview(preview);
            public void SetThumbnail(IBitmapSource thumbnail) => InnerRef.SetThumbnail(thumbnail);
        }

        /// <summary>
        /// Exposes IBitmapFrameChainReader through a proxy that stands for another object, and
        /// wraps each chained frame it hands out.
        /// </summary>
        private sealed class BitmapFrameChainReaderWrapperProxy
            : ObjectRefProxy,
            IBitmapFrameChainReader
        {
            private IBitmapFrameChainReader bitmapFrameChainReader;

            /// <summary>
            /// innerRef is the object the proxy stands for, and bitmapFrameChainReader is where the
            /// calls actually go.
            /// </summary>
            public BitmapFrameChainReaderWrapperProxy(
                IBitmapFrameChainReader bitmapFrameChainReader,
                IObjectRef innerRef,
                ObjectRefProxyOptions proxyOptions)
                : base(innerRef, proxyOptions)
            {
                // Holds its own reference to the chain reader. VerifyNotDisposed keeps calls from
                // reaching it after release.
                this.bitmapFrameChainReader = bitmapFrameChainReader.CreateRef();
            }

            protected override void Dispose(bool disposing)
            {
                DisposableUtil.Free(ref bitmapFrameChainReader, disposing);
                base.Dispose(disposing);
            }

            public int GetChainedFrameCount(BitmapChainType chainType)
            {
                VerifyNotDisposed();
                return bitmapFrameChainReader.GetChainedFrameCount(chainType);
            }

            public IBitmapFrameDecode GetChainedFrame(BitmapChainType chainType, int index)
            {
                VerifyNotDisposed();
                // The chained frame is wrapped the same way as decoder frames, then the local
                // reference is released.
                using var frameRef = bitmapFrameChainReader.GetChainedFrame(chainType, index);
                return new BitmapFrameDecodeWrapper(frameRef);
            }
        }

        private sealed partial class BitmapFrameEncodeWrapper
            : ComObjectRefWrapper<IBitmapFrameEncode>,
            IBitmapFrameEncode
        {
            /// <summary>
            /// The container format given at construction, recorded with the wrapper.
            /// </summary>
            private readonly ContainerFormat containerFormat;

            public BitmapFrameEncodeWrapper(IBitmapFrameEncode bitmapFrameEncode, in ContainerFormat containerFormat)
                : base(bitmapFrameEncode)
            {
                this.containerFormat = containerFormat;
            }

            /// <summary>
            /// Block reader and writer interfaces are proxied through wrappers when the inner frame
            /// supports them. All other interfaces go to the base behaviour.
            /// </summary>
            private protected override IObjectRefProxy? TryCreateProxy(Type interfaceType, ObjectRefProxyOptions proxyOptions)
            {
                // Each check runs only while no proxy has been found, so the first matching
                // interface wins and the base class is the fallback.
                IObjectRefProxy? proxy = null;

                if (proxy is null && interfaceType == typeof(IMetadataBlockReader))
                {
                    // The cast reference is released at the end of this block. The proxy's
                    // constructor takes its own reference before that happens.
                    using var frameRef = InnerRef.TryCreateRef<IMetadataBlockReader>();
                    if (frameRef is not null)
                    {
                        // The wrapper itself is passed as the proxy's object reference, while
                        // calls go to the inner frame's block reader.
                        proxy = new MetadataBlockReaderWrapperProxy(frameRef, this, proxyOptions);
                    }
                }

                if (proxy is null && interfaceType == typeof(IMetadataBlockWriter))
                {
                    // Same pattern as above, for the block writer interface.
                    using var frameRef = InnerRef.TryCreateRef<IMetadataBlockWriter>();
                    if (frameRef is not null)
                    {
                        proxy = new MetadataBlockWriterWrapperProxy(frameRef, this, proxyOptions);
                    }
                }

                if (proxy is null)
                {
                    proxy = base.TryCreateProxy(interfaceType, proxyOptions);
                }

                return proxy;
            }

            /// <summary>
            /// The remaining members forward to the inner frame encoder without wrapping.
            /// </summary>
            public IMetadataQueryWriter Metadata => InnerRef.Metadata;
            public void Commit() => InnerRef.Commit();
            public void Initialize(IPropertyBag2 encoderOptions) => InnerRef.Initialize(encoderOptions);
            public void SetPalette(IPalette palette) => InnerRef.SetPalette(palette);
            /// <summary>
            /// The format the encoder actually chose comes back through the out parameter, and it
            /// can differ from the one requested.
            /// </summary>
            public void SetPixelFormat(in PixelFormat requestedPixelFormat, out PixelFormat actualPixelFormat) => InnerRef.SetPixelFormat(in requestedPixelFormat, out actualPixelFormat);
            public void SetResolution(Vector2Double dpi) => InnerRef.SetResolution(dpi);
            public void SetSize(SizeInt32 size) => InnerRef.SetSize(size);
            public void SetThumbnail(IBitmapSource thumbnail) => InnerRef.SetThumbnail(thumbnail);
            public unsafe void WritePixels(int lineCount, void* pBuffer, int bufferStride, uint bufferSize) => InnerRef.WritePixels(lineCount, pBuffer, bufferStride, bufferSize);
            public void WriteSource(IBitmapSource bitmapSource, in RectInt32? rect = default) => InnerRef.WriteSource(bitmapSource, rect);
            void IBitmapFrameEncode.SetPixelFormat(in PixelFormat requestedPixelFormat, out PixelFormat actualPixelFormat) => SetPixelFormat(in requestedPixelFormat, out actualPixelFormat);
            void IBitmapFrameEncode.WriteSource(IBitmapSource bitmapSource, in RectInt32? sourceRect = default) => WriteSource(bitmapSource, sourceRect);
        }

        /// <summary>
        /// Wraps a color context. For sRGB and Adobe RGB EXIF contexts, it serves the profile bytes
        /// and their hash from static tables instead of reading them from the inner object.
        /// </summary>
        private sealed class ColorContextWrapper
            : ComObjectRefWrapper<IColorContext>,
            IColorContext
        {
            /// <summary>
            /// Non-null only for sRGB and Adobe RGB EXIF contexts, and recomputed after every
            /// Initialize call.
            /// </summary>
            private ReadOnlyMemory<byte>? profileBytes = null;
            /// <summary>
            /// Set together with profileBytes, for the same two color spaces.
            /// </summary>
            private ColorProfileBigHash? profileBytesBigHash = null;

            /// <summary>
            /// Every ColorContextWrapper is made here. GetInnermostRef looks through any chain of
            /// wrappers to the object at the bottom.
            /// </summary>
            public static IColorContext Create(IColorContext colorContext)
            {
                // If the argument is already a wrapper, or wraps one, the new wrapper takes that
                // wrapper's inner context, so wrappers never nest around each other.
                if (colorContext.GetInnermostRef() is ColorContextWrapper colorContextWrapper)
                {
                    // For example, wrapping a wrapper W around inner context C yields a new
                    // wrapper around C, not around W.
                    return new ColorContextWrapper(colorContextWrapper.InnerRef);
                }
                else
                {
                    return new ColorContextWrapper(colorContext);
                }
            }

            /// <summary>
            /// Private, so Create is the only way in and its no-nesting rule always applies.
            /// </summary>
            private ColorContextWrapper(IColorContext colorContext)
                : base(colorContext)
            {
                // The cache must be filled before first use, because GetProfileBytes prefers it
                // over the inner context.
                UpdateProfileBytes();
            }

            /// <summary>
            /// For the two built-in EXIF color spaces, profile bytes and hash come from static
            /// tables instead of the inner object. For every other kind of context both stay null,
            /// and the getters below defer to the inner context.
            /// </summary>
            private void UpdateProfileBytes()
            {
                // Cleared first so a re-initialization from a file or memory buffer does not keep
                // the bytes of a previous EXIF color space.
                profileBytes = null;
                profileBytesBigHash = null;

                // Only EXIF color-space contexts can use the static tables. Contexts from a file
                // or from memory leave both fields null.
                if (InnerRef.Type == ColorContextType.ExifColorSpace)
                {
                    // Other EXIF color spaces fall through the switch and also leave both fields
                    // null.
                    switch (InnerRef.ExifColorSpace)
                    {
                        case ExifColorSpace.Srgb:
                            profileBytes = ColorProfileBytes.System.Srgb.NotNull();
                            profileBytesBigHash = ColorProfileBytes.System.SrgbBigHash;
                            break;

                        case ExifColorSpace.AdobeRgb:
                            profileBytes = ColorProfileBytes.System.AdobeRgb.NotNull();
                            profileBytesBigHash = ColorProfileBytes.System.AdobeRgbBigHash;
                            break;
                    }
                }
            }

            /// <summary>
            /// Only clears the cached bytes reference, then runs the base cleanup.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                profileBytes = null;
                base.Dispose(disposing);
            }

            /// <summary>
            /// Equality goes through EquatableUtil, which accepts any object as the other side.
            /// </summary>
            public override bool Equals([NotNullWhen(true)] object? obj)
            {
                return EquatableUtil.Equals<IColorContext, object>(this, obj);
            }

            /// <summary>
            /// The hash comes from the inner context, to agree with Equals, which also compares
            /// through the inner object.
            /// </summary>
            public override int GetHashCode()
            {
                return InnerRef.GetHashCode();
            }

            /// <summary>
            /// Type and ExifColorSpace always come from the inner context.
            /// </summary>
            public ColorContextType Type => InnerRef.Type;
            public ExifColorSpace ExifColorSpace => InnerRef.ExifColorSpace;
            /// <summary>
            /// Equality with another color context is decided through the inner object, matching
            /// GetHashCode.
            /// </summary>
            public bool Equals(IColorContext? other) => InnerRef.Equals(other);

            public ReadOnlyMemory<byte> GetProfileBytes()
            {
                // The cached bytes exist only for sRGB and Adobe RGB EXIF contexts. Everything
                // else is asked of the inner context on each call.
                return profileBytes ?? InnerRef.GetProfileBytes();
            }

            /// <summary>
            /// Same preference as GetProfileBytes: the static hash for the two EXIF color spaces,
            /// otherwise the inner context's hash.
            /// </summary>
            public ColorProfileBigHash? ProfileBytesBigHash => profileBytesBigHash ?? InnerRef.ProfileBytesBigHash;

            /// <summary>
            /// Each Initialize call re-derives the cached profile data after the inner context
            /// changes, so the cache cannot go stale.
            /// </summary>
            public void InitializeFromFilename(string filename)
            {
                // Each initializer changes the inner context first, then recomputes the cache from
                // its new state.
                InnerRef.InitializeFromFilename(filename);
                UpdateProfileBytes();
            }

            public void InitializeFromMemory(ReadOnlySpan<byte> profileBytes)
            {
                InnerRef.InitializeFromMemory(profileBytes);
                UpdateProfileBytes();
            }

            public void InitializeFromExifColorSpace(ExifColorSpace exifColorSpace)
            {
                InnerRef.InitializeFromExifColorSpace(exifColorSpace);
                UpdateProfileBytes();
            }
        }

        /// <summary>
        /// Built-in provider that supplies pixel-format info for the formats listed below, taking
        /// precedence over the operating system's versions.
        /// </summary>
        private sealed class PixelFormatInfoComponents : ImagingComponentProvider
        {
            /// <summary>
            /// The singleton placed as the first entry of the provider list.
            /// </summary>
            public static PixelFormatInfoComponents Instance { get; } = new();

            /// <summary>
            /// Each entry pairs a pixel format with a function that creates its info object. The
            /// order of this table is also the enumeration order.
            /// </summary>
            private static readonly (PixelFormat, Func<IPixelFormatInfo>)[] infos =
            [
                (PixelFormats.Alpha8, () => new AlphaPixelFormatInfo<ColorAlpha8>()),
                (PixelFormats.Alpha16, () => new AlphaPixelFormatInfo<ColorAlpha16>()),
                (PixelFormats.Alpha16Half, () => new AlphaPixelFormatInfo<ColorAlpha16Half>()),
                (PixelFormats.Alpha32Float, () => new AlphaPixelFormatInfo<ColorAlpha32Float>()),
                (PixelFormats.GenericXY16, () => new Generic2ChannelPixelFormatInfo<ColorGenericXY16>()),
                (PixelFormats.GenericXY32, () => new Generic2ChannelPixelFormatInfo<ColorGenericXY32>()),
                (PixelFormats.GenericXY32Half, () => new Generic2ChannelPixelFormatInfo<ColorGenericXY32Half>()),
                (PixelFormats.GenericXY64Float, () => new Generic2ChannelPixelFormatInfo<ColorGenericXY64Float>()),
                (PixelFormats.Bgr24, () => new RgbaPixelFormatInfo<ColorBgr24>()),
                (PixelFormats.Bgr32, () => new RgbaPixelFormatInfo<ColorBgr32>()),
                (PixelFormats.Bgr48, () => new RgbaPixelFormatInfo<ColorBgr48>()),
                (PixelFormats.Bgra32, () => new RgbaPixelFormatInfo<ColorBgra32>()),
                (PixelFormats.Bgra64, () => new RgbaPixelFormatInfo<ColorBgra64>()),
                (PixelFormats.Cmyk32, () => new CmykPixelFormatInfo<ColorCmyk32>()),
                (PixelFormats.Cmyk64, () => new CmykPixelFormatInfo<ColorCmyk64>()),
                (PixelFormats.Cmyka40, () => new CmykPixelFormatInfo<ColorCmyka40>()),
                (PixelFormats.Cmyka80, () => new CmykPixelFormatInfo<ColorCmyka80>()),
                (PixelFormats.Gray8, () => new GrayPixelFormatInfo<ColorGray8>()),
                (PixelFormats.Gray16, () => new GrayPixelFormatInfo<ColorGray16>()),
                (PixelFormats.Gray16Half, () => new GrayPixelFormatInfo<ColorGray16Half>()),
                (PixelFormats.Gray32Float, () => new GrayPixelFormatInfo<ColorGray32Float>()),
                (PixelFormats.Indexed1, () => new IndexedPixelFormatInfo(1)),
                (PixelFormats.Indexed2, () => new IndexedPixelFormatInfo(2)),
                (PixelFormats.Indexed4, () => new IndexedPixelFormatInfo(4)),
                (PixelFormats.Indexed8, () => new IndexedPixelFormatInfo(8)),
                (PixelFormats.Pbgra32, () => new RgbaPixelFormatInfo<ColorPbgra32>()),
                (PixelFormats.Pbgra64, () => new RgbaPixelFormatInfo<ColorPbgra64>()),
                (PixelFormats.Prgba32, () => new RgbaPixelFormatInfo<ColorPrgba32>()),
                (PixelFormats.Prgba64, () => new RgbaPixelFormatInfo<ColorPrgba64>()),
                (PixelFormats.Prgba64Half, () => new RgbaPixelFormatInfo<ColorPrgba64Half>()),
                (PixelFormats.Prgba128Float, () => new RgbaPixelFormatInfo<ColorPrgba128Float>()),
                (PixelFormats.Rgb24, () => new RgbaPixelFormatInfo<ColorRgb24>()),
                (PixelFormats.Rgb32, () => new RgbaPixelFormatInfo<ColorRgb32>()),
                (PixelFormats.Rgb48, () => new RgbaPixelFormatInfo<ColorRgb48>()),
                (PixelFormats.Rgb48Half, () => new RgbaPixelFormatInfo<ColorRgb48Half>()),
                (PixelFormats.Rgb64, () => new RgbaPixelFormatInfo<ColorRgb64>()),
                (PixelFormats.Rgb64Half, () => new RgbaPixelFormatInfo<ColorRgb64Half>()),
                (PixelFormats.Rgb96Float, () => new RgbaPixelFormatInfo<ColorRgb96Float>()),
                (PixelFormats.Rgb128Float, () => new RgbaPixelFormatInfo<ColorRgb128Float>()),
                (PixelFormats.Rgba32, () => new RgbaPixelFormatInfo<ColorRgba32>()),
                (PixelFormats.Rgba64, () => new RgbaPixelFormatInfo<ColorRgba64>()),
                (PixelFormats.Rgba64Half, () => new RgbaPixelFormatInfo<ColorRgba64Half>()),
                (PixelFormats.Rgba128Float, () => new RgbaPixelFormatInfo<ColorRgba128Float>()),
            ];

            /// <summary>
            /// Keyed by the pixel format's component ID, and built once from the table above.
            /// </summary>
            private static readonly FrozenDictionary<ImagingComponentID, Func<IPixelFormatInfo>> infosByID =
                infos.ToFrozenDictionary(
                    entry => (ImagingComponentID)entry.Item1,
                    entry => entry.Item2);

            /// <summary>
            /// Private, so the singleton is the only instance.
            /// </summary>
            private PixelFormatInfoComponents()
            {
            }

            public override bool ContainsComponent(in ImagingComponentID componentID)
            {
                // A plain lookup that never creates an info object.
                return infosByID.ContainsKey(componentID);
            }

            /// <summary>
            /// Yields nothing unless the requested types include PixelFormatInfo.
            /// </summary>
            public override IEnumerable<IImagingComponentInfo> EnumerateComponentInfos(ImagingComponentType componentTypes)
            {
                if (componentTypes.HasFlag(ImagingComponentType.PixelFormatInfo))
                {
                    // Every call creates fresh info objects, which the caller owns.
                    foreach (var (_, createInfoFunc) in infos)
                    {
                        yield return createInfoFunc();
                    }
                }
            }

            /// <summary>
            /// Creates a fresh info for any ID in the table. An unknown ID returns false with a
            /// null result.
            /// </summary>
            public override bool TryCreateComponentInfo(
                in ImagingComponentID componentID,
                [NotNullWhen(true)] out IImagingComponentInfo? componentInfo)
            {
                if (infosByID.TryGetValue(componentID, out var createInfoFunc))
                {
                    componentInfo = createInfoFunc();
                    return true;
                }
                else
                {
                    componentInfo = null;
                    return false;
                }
            }
        }

        /// <summary>
        /// Exposes IMetadataBlockReader through a proxy tied to another object, forwarding each
        /// member after a disposal check.
        /// </summary>
        private sealed class MetadataBlockReaderWrapperProxy
            : ObjectRefProxy,
            IMetadataBlockReader
        {
            private IMetadataBlockReader blockReader;

            public MetadataBlockReaderWrapperProxy(
                IMetadataBlockReader blockReader,
                IObjectRef innerRef,
                ObjectRefProxyOptions proxyOptions)
                : base(innerRef, proxyOptions)
            {
                // The proxy holds its own reference, so the caller may release the one it passed
                // in, as TryCreateProxy does.
                this.blockReader = blockReader.CreateRef();
            }

            protected override void Dispose(bool disposing)
            {
                DisposableUtil.Free(ref blockReader, disposing);
                base.Dispose(disposing);
            }

            public ContainerFormat ContainerFormat
            {
                get
                {
                    VerifyNotDisposed();
                    return blockReader.ContainerFormat;
                }
            }

            public int Count
            {
                get
                {
                    VerifyNotDisposed();
                    return blockReader.Count;
                }
            }

            public IMetadataReader GetReaderByIndex(int index)
            {
                VerifyNotDisposed();
                // The metadata reader is returned as the block reader gives it, without wrapping.
                return blockReader.GetReaderByIndex(index);
            }
        }

        /// <summary>
        /// Same pattern as the reader proxy, with the writer members added.
        /// </summary>
        private sealed class MetadataBlockWriterWrapperProxy
            : ObjectRefProxy,
            IMetadataBlockWriter
        {
            private IMetadataBlockWriter blockWriter;

            public MetadataBlockWriterWrapperProxy(
                IMetadataBlockWriter blockWriter,
                IObjectRef innerRef,
                ObjectRefProxyOptions proxyOptions)
                : base(innerRef, proxyOptions)
            {
                // Takes its own reference, which Dispose releases.
                this.blockWriter = blockWriter.CreateRef();
            }

            protected override void Dispose(bool disposing)
            {
                DisposableUtil.Free(ref blockWriter, disposing);
                base.Dispose(disposing);
            }

            public ContainerFormat ContainerFormat
            {
                get
                {
                    VerifyNotDisposed();
                    return blockWriter.ContainerFormat;
                }
            }

            public int Count
            {
                get
                {
                    VerifyNotDisposed();
                    return blockWriter.Count;
                }
            }

            public IMetadataReader GetReaderByIndex(int index)
            {
                VerifyNotDisposed();
                return blockWriter.GetReaderByIndex(index);
            }

            /// <summary>
            /// Writers are added, replaced, removed and read back unwrapped, directly on the inner
            /// block writer.
            /// </summary>
            public void AddWriter(IMetadataWriter writer)
            {
                VerifyNotDisposed();
                blockWriter.AddWriter(writer);
            }

            public IMetadataWriter GetWriterByIndex(int index)
            {
                VerifyNotDisposed();
                return blockWriter.GetWriterByIndex(index);
            }

            /// <summary>
            /// The block reader argument is passed through as given.
            /// </summary>
            public void InitializeFromBlockReader(IMetadataBlockReader blockReader)
            {
                VerifyNotDisposed();
                blockWriter.InitializeFromBlockReader(blockReader);
            }

            public void RemoveWriterByIndex(int index)
            {
                VerifyNotDisposed();
                blockWriter.RemoveWriterByIndex(index);
            }

            public void SetWriterByIndex(int index, IMetadataWriter writer)
            {
                VerifyNotDisposed();
                blockWriter.SetWriterByIndex(index, writer);
            }
        }

        private sealed partial class RgbaPixelFormatInfo<TPixel>
            : RefTrackedObject,
            IPixelFormatInfo
            where TPixel : unmanaged, INaturalPixelInfo
        {
            /// <summary>
            /// Builds one mask per channel, each as long as a pixel. For example, for a 4-byte
            /// pixel whose red channel is byte 2, the red mask is {0,0,255,0}.
            /// </summary>
            private static unsafe byte[][] CreateChannelMasks()
            {
                // The channel ranges are read through the IPixelOperations interface on a default
                // TPixel value.
                byte[] rBytes = new byte[sizeof(TPixel)];
                // Each mask has 255 in the bytes of one channel and 0 elsewhere, in R, G, B, A
                // order.
                rBytes.AsSpan(((IPixelOperations<TPixel>)default).RedRange.AsRange()).Fill(255);

                byte[] gBytes = new byte[sizeof(TPixel)];
                gBytes.AsSpan(((IPixelOperations<TPixel>)default).GreenRange.AsRange()).Fill(255);

                byte[] bBytes = new byte[sizeof(TPixel)];
                bBytes.AsSpan(((IPixelOperations<TPixel>)default).BlueRange.AsRange()).Fill(255);

                byte[] aBytes = new byte[sizeof(TPixel)];
                aBytes.AsSpan(((IPixelOperations<TPixel>)default).AlphaRange.AsRange()).Fill(255);

                return [
                    rBytes,
                    gBytes,
                    bBytes,
                    aBytes,
                ];
            }

            /// <summary>
            /// Static per closed generic type, so each TPixel gets its own masks, built once and
            /// shared by every instance.
            /// </summary>
            private static readonly byte[][] channelMasks = CreateChannelMasks();

            private IColorContext? colorContext = null;

            protected override void Dispose(bool disposing)
            {
                DisposableUtil.Free(ref colorContext, disposing);
                base.Dispose(disposing);
            }

            /// <summary>
            /// Every instance returns the same shared arrays.
            /// </summary>
            public IReadOnlyList<IReadOnlyList<byte>> ChannelMasks => channelMasks;
            public IColorContext? ColorContext => colorContext;

            /// <summary>
            /// Author, type, signing and vendor are fixed values for these built-in infos.
            /// </summary>
            public string Author => "Paint.NET";
            public ImagingComponentType ComponentType => ImagingComponentType.PixelFormatInfo;
            public ImagingComponentSigning SigningStatus => ImagingComponentSigning.Builtin;
            #pragma warning disable PDNWIN002 // Heuristic detected a string presumed to be user-facing.
            public string SpecificationVersion => "";
            #pragma warning restore PDNWIN002 // Heuristic detected a string presumed to be user-facing.
            public VendorID Vendor => VendorIDs.PaintDotNet;
            #pragma warning disable PDNWIN002 // Heuristic detected a string presumed to be user-facing.
            public string Version => "";
            #pragma warning restore PDNWIN002 // Heuristic detected a string presumed to be user-facing.
         }

        private sealed partial class AlphaPixelFormatInfo<TAlpha>
            : RefTrackedObject,
            IPixelFormatInfo
            where TAlpha : unmanaged, INaturalPixelInfo
        {
            /// <summary>
            /// A single channel fills the whole pixel. For example, a 2-byte alpha pixel gets the
            /// mask {255,255}.
            /// </summary>
            private static unsafe byte[][] CreateChannelMasks()
            {
                byte[] aBytes = new byte[sizeof(TAlpha)];
                aBytes.AsSpan().Fill(255);

                return [aBytes];
            }

            private static readonly byte[][] channelMasks = CreateChannelMasks();

            public AlphaPixelFormatInfo()
            {
            }

            public int ChannelCount => 1;
            public IReadOnlyList<IReadOnlyList<byte>> ChannelMasks => channelMasks;
            /// <summary>
            /// Alpha-only formats carry no color context.
            /// </summary>
            public IColorContext? ColorContext => null;

            public string Author => "Paint.NET";
            public ImagingComponentType ComponentType => ImagingComponentType.PixelFormatInfo;
            public string FriendlyName
            {
                get
                {
                    #pragma warning disable PDNWIN002 // Heuristic detected a string presumed to be user-facing.
                    // Comparing typeof values picks the name for each closed generic type. The
                    // provider table creates this class only with these four types, so the final
                    // throw is not reached from there.
                    if (typeof(TAlpha) == typeof(ColorAlpha8))
                    {
                        return "8bpp Alpha";
                    }
                    else if (typeof(TAlpha) == typeof(ColorAlpha16))
                    {
                        return "16bpp Alpha";
                    }
                    else if (typeof(TAlpha) == typeof(ColorAlpha16Half))
                    {
                        return "16bpp Alpha half";
                    }
                    else if (typeof(TAlpha) == typeof(ColorAlpha32Float))
                    {
                        return "32bpp Alpha float";
                    }
                    #pragma warning restore PDNWIN002 // Heuristic detected a string presumed to be user-facing.
                    else
                    {
                        throw new InternalErrorException(typeof(TAlpha).FullName!);
                    }
                }
            }

            public ImagingComponentSigning SigningStatus => ImagingComponentSigning.Builtin;
            #pragma warning disable PDNWIN002 // Heuristic detected a string presumed to be user-facing.
            public string SpecificationVersion => "";
            #pragma warning restore PDNWIN002 // Heuristic detected a string presumed to be user-facing.
            public VendorID Vendor => VendorIDs.PaintDotNet;
            #pragma warning disable PDNWIN002 // Heuristic detected a string presumed to be user-facing.
            public string Version => "";
            #pragma warning restore PDNWIN002 // Heuristic detected a string presumed to be user-facing.
        }

        private sealed partial class CmykPixelFormatInfo<TPixel>
            : RefTrackedObject,
            IPixelFormatInfo
            where TPixel : unmanaged, INaturalPixelInfo
        {
            private static unsafe byte[][] CreateChannelMasks()
            {
                // The RGB and alpha byte ranges are reused for C, M, Y and K in that order.
                byte[] cBytes = new byte[sizeof(TPixel)];
                cBytes.AsSpan(((IPixelOperations<TPixel>)default).RedRange.AsRange()).Fill(255);

                byte[] mBytes = new byte[sizeof(TPixel)];
                mBytes.AsSpan(((IPixelOperations<TPixel>)default).GreenRange.AsRange()).Fill(255);

                byte[] yBytes = new byte[sizeof(TPixel)];
                yBytes.AsSpan(((IPixelOperations<TPixel>)default).BlueRange.AsRange()).Fill(255);

                byte[] kBytes = new byte[sizeof(TPixel)];
                kBytes.AsSpan(((IPixelOperations<TPixel>)default).AlphaRange.AsRange()).Fill(255);

                return [
                    cBytes,
                    mBytes,
                    yBytes,
                    kBytes,
                ];
            }

            private static readonly byte[][] channelMasks = CreateChannelMasks();

            /// <summary>
            /// Always set. Each instance takes its own reference to the default CMYK context, which
            /// Dispose releases.
            /// </summary>
            private IColorContext colorContext;

            public CmykPixelFormatInfo()
            {
                this.colorContext = ColorContexts.CmykDefault.CreateRef();
            }

            protected override void Dispose(bool disposing)
            {
                DisposableUtil.Free(ref colorContext, disposing);
                base.Dispose(disposing);
            }

            public IReadOnlyList<IReadOnlyList<byte>> ChannelMasks => channelMasks;
            public IColorContext? ColorContext => colorContext;
            public string Author => "Paint.NET";
            public ImagingComponentType ComponentType => ImagingComponentType.PixelFormatInfo;
            public string FriendlyName
            {
                get
                {
                    #pragma warning disable PDNWIN002 // Heuristic detected a string presumed to be user-facing.
                    // Same per-type naming as the alpha info. The provider table uses only these
                    // four CMYK types.
                    if (typeof(TPixel) == typeof(ColorCmyk32))
                    {
                        return "32bpp CMYK";
                    }
                    else if (typeof(TPixel) == typeof(ColorCmyk64))
                    {
                        return "64bpp CMYK";
                    }
                    else if (typeof(TPixel) == typeof(ColorCmyka40))
                    {
                        return "40bpp CMYK with Alpha";
                    }
                    else if (typeof(TPixel) == typeof(ColorCmyka80))
                    {
                        return "80bpp CMYK with Alpha";
                    }
                    #pragma warning restore PDNWIN002 // Heuristic detected a string presumed to be user-facing.
                    else
                    {
                        throw new InternalErrorException(typeof(TPixel).FullName!);
                    }
                }
            }

            public ImagingComponentSigning SigningStatus => ImagingComponentSigning.Builtin;
            #pragma warning disable PDNWIN002 // Heuristic detected a string presumed to be user-facing.
            public string SpecificationVersion => "";
            #pragma warning restore PDNWIN002 // Heuristic detected a string presumed to be user-facing.
            public VendorID Vendor => VendorIDs.PaintDotNet;
            #pragma warning disable PDNWIN002 // Heuristic detected a string presumed to be user-facing.
            public string Version => "";
            #pragma warning restore PDNWIN002 // Heuristic detected a string presumed to be user-facing.
        }

        private sealed partial class GrayPixelFormatInfo<TGray>
            : RefTrackedObject,
            IPixelFormatInfo
            where TGray : unmanaged, INaturalPixelInfo
        {
            /// <summary>
            /// Gray formats have one channel that covers every byte, so a 2-byte gray pixel gets
            /// {255,255}.
            /// </summary>
            private static unsafe byte[][] CreateChannelMasks()
            {
                byte[] luminanceBytes = new byte[sizeof(TGray)];
                luminanceBytes.AsSpan().Fill(255);

                return [luminanceBytes];
            }

            private static readonly byte[][] channelMasks = CreateChannelMasks();

            private IColorContext? colorContext = null;

            protected override void Dispose(bool disposing)
            {
                DisposableUtil.Free(ref colorContext, disposing);
                base.Dispose(disposing);
            }

            public int ChannelCount => 1;
            public IReadOnlyList<IReadOnlyList<byte>> ChannelMasks => channelMasks;
            public IColorContext? ColorContext => colorContext;
            public string Author => "Paint.NET";
            public ImagingComponentType ComponentType => ImagingComponentType.PixelFormatInfo;
            public string FriendlyName
            {
                get
                {
                    #pragma warning disable PDNWIN002 // Heuristic detected a string presumed to be user-facing.
                    // Same per-type naming. The provider table uses only these four gray types.
                    if (typeof(TGray) == typeof(ColorGray8))
                    {
                        return "8bpp Gray";
                    }
                    else if (typeof(TGray) == typeof(ColorGray16))
                    {
                        return "16bpp Gray";
                    }
                    else if (typeof(TGray) == typeof(ColorGray16Half))
                    {
                        return "16bpp Gray half";
                    }
                    else if (typeof(TGray) == typeof(ColorGray32Float))
                    {
                        return "32bpp Gray float";
                    }
                    #pragma warning restore PDNWIN002 // Heuristic detected a string presumed to be user-facing.
                    else
                    {
                        throw new InternalErrorException(typeof(TGray).FullName!);
                    }
                }
            }

            public ImagingComponentSigning SigningStatus => ImagingComponentSigning.Builtin;
            #pragma warning disable PDNWIN002 // Heuristic detected a string presumed to be user-facing.
            public string SpecificationVersion => "";
            #pragma warning restore PDNWIN002 // Heuristic detected a string presumed to be user-facing.
            public VendorID Vendor => VendorIDs.PaintDotNet;
            #pragma warning disable PDNWIN002 // Heuristic detected a string presumed to be user-facing.
            public string Version => "";
            #pragma warning restore PDNWIN002 // Heuristic detected a string presumed to be user-facing.
        }

        /// <summary>
        /// Info for the 1, 2, 4 and 8 bpp palette formats. It is built from a bit count, since 1, 2
        /// and 4 bpp pixels have no whole-byte struct.
        /// </summary>
        private sealed class IndexedPixelFormatInfo
            : RefTrackedObject,
            IPixelFormatInfo
        {
            private readonly int bitsPerPixel;
            /// <summary>
            /// Instance data here, unlike in the generic infos, because the mask depends on the
            /// constructor argument.
            /// </summary>
            private readonly byte[][] channelMasks;
            private IColorContext? colorContext = null;

            public IndexedPixelFormatInfo(int bitsPerPixel)
            {
                // Any other bit count, such as 3, throws before any field is set.
                this.PixelFormat = bitsPerPixel switch
                {
                    1 => PixelFormats.Indexed1,
                    2 => PixelFormats.Indexed2,
                    4 => PixelFormats.Indexed4,
                    8 => PixelFormats.Indexed8,
                    _ => throw new ArgumentOutOfRangeException(nameof(bitsPerPixel))
                };
                this.bitsPerPixel = bitsPerPixel;
                // A single mask byte with the low bitsPerPixel bits set. For example, 4bpp gives
                // 0x0F.
                channelMasks = [[(byte)((1 << bitsPerPixel) - 1)]];
                // Each instance takes its own sRGB reference, which Dispose releases.
                colorContext = ColorContexts.Srgb.CreateRef();
            }

            protected override void Dispose(bool disposing)
            {
                DisposableUtil.Free(ref colorContext, disposing);
                base.Dispose(disposing);
            }

            public PixelFormat PixelFormat { get; }
            public int BitsPerPixel => bitsPerPixel;
            public int ChannelCount => 1;
            public IReadOnlyList<IReadOnlyList<byte>> ChannelMasks => channelMasks;
            public IColorContext? ColorContext => colorContext;
            public PixelFormatNumericRepresentation NumericRepresentation => PixelFormatNumericRepresentation.Indexed;
            /// <summary>
            /// Fixed at false for every bit depth.
            /// </summary>
            public bool SupportsTransparency => false;
            public string Author => "Paint.NET";
            /// <summary>
            /// Derived from the pixel format, so it matches the key this info is registered under
            /// in the provider table.
            /// </summary>
            public ImagingComponentID ComponentID => PixelFormat;
            public ImagingComponentType ComponentType => ImagingComponentType.PixelFormatInfo;
            #pragma warning disable PDNWIN002 // Heuristic detected a string presumed to be user-facing.
            #pragma warning disable PDNWIN008 // Heuristic detected the presence of a number that should probably be wrapped in an InvariantString.Format call.
            /// <summary>
            /// For example, bitsPerPixel 4 gives 4bpp Indexed.
            /// </summary>
            public string FriendlyName => $"{bitsPerPixel}bpp Indexed";
            #pragma warning restore PDNWIN008 // Heuristic detected the presence of a number that should probably be wrapped in an InvariantString.Format call.
            #pragma warning restore PDNWIN002 // Heuristic detected a string presumed to be user-facing.
            public ImagingComponentSigning SigningStatus => ImagingComponentSigning.Builtin;
            #pragma warning disable PDNWIN002 // Heuristic detected a string presumed to be user-facing.
            public string SpecificationVersion => "";
            #pragma warning restore PDNWIN002 // Heuristic detected a string presumed to be user-facing.
            public VendorID Vendor => VendorIDs.PaintDotNet;
            #pragma warning disable PDNWIN002 // Heuristic detected a string presumed to be user-facing.
            public string Version => "";
            #pragma warning restore PDNWIN002 // Heuristic detected a string presumed to be user-facing.
        }

        private sealed partial class Generic2ChannelPixelFormatInfo<TPixel>
            : RefTrackedObject,
            IPixelFormatInfo
            where TPixel : unmanaged, INaturalPixelInfo
        {
            /// <summary>
            /// For example, a 4-byte two-channel pixel gets the masks {255,255,0,0} and
            /// {0,0,255,255}.
            /// </summary>
            private static unsafe byte[][] CreateChannelMasks()
            {
                // The two channels split the pixel evenly. The first channel covers the low half
                // of the bytes and the second the high half.
                int componentSizeBytes = sizeof(TPixel) / 2;

                byte[] inBytes = new byte[sizeof(TPixel)];
                inBytes.AsSpan(0, componentSizeBytes).Fill(255);

                byte[] outBytes = new byte[sizeof(TPixel)];
                outBytes.AsSpan(componentSizeBytes, componentSizeBytes).Fill(255);

                return [
                    inBytes,
                    outBytes,
                ];
            }

            private static readonly byte[][] channelMasks = CreateChannelMasks();

            private IColorContext? colorContext = null;

            protected override void Dispose(bool disposing)
            {
                DisposableUtil.Free(ref colorContext, disposing);
                base.Dispose(disposing);
            }

            public int ChannelCount => 2;
            public IReadOnlyList<IReadOnlyList<byte>> ChannelMasks => channelMasks;
            public IColorContext? ColorContext => colorContext;
            public string Author => "Paint.NET";
            public ImagingComponentType ComponentType => ImagingComponentType.PixelFormatInfo;
            /// <summary>
            /// Same per-type naming. The provider table uses only these four two-channel types.
            /// </summary>
            public string FriendlyName
            {
                get
                {
                    #pragma warning disable PDNWIN002 // Heuristic detected a string presumed to be user-facing.
                    if (typeof(TPixel) == typeof(ColorGenericXY16))
                    {
                        return "16bpp Generic 2-channel";
                    }
                    else if (typeof(TPixel) == typeof(ColorGenericXY32))
                    {
                        return "32bpp Generic 2-channel";
                    }
                    else if (typeof(TPixel) == typeof(ColorGenericXY32Half))
                    {
                        return "32bpp Generic 2-channel half";
                    }
                    else if (typeof(TPixel) == typeof(ColorGenericXY64Float))
                    {
                        return "64bpp Generic 2-channel float";
                    }
                    #pragma warning restore PDNWIN002 // Heuristic detected a string presumed to be user-facing.
                    else
                    {
                        throw new InternalErrorException(typeof(TPixel).FullName!);
                    }
                }
            }
            public ImagingComponentSigning SigningStatus => ImagingComponentSigning.Builtin;
            #pragma warning disable PDNWIN002 // Heuristic detected a string presumed to be user-facing.
            public string SpecificationVersion => "";
            #pragma warning restore PDNWIN002 // Heuristic detected a string presumed to be user-facing.
            public VendorID Vendor => VendorIDs.PaintDotNet;
            #pragma warning disable PDNWIN002 // Heuristic detected a string presumed to be user-facing.
            public string Version => "";
            #pragma warning restore PDNWIN002 // Heuristic detected a string presumed to be user-facing.
        }

        private sealed partial class PixelFormatInfoWrapper
            : ComObjectRefWrapper<IPixelFormatInfo>,
            IPixelFormatInfo
        {
            /// <summary>
            /// Wrapped color context, built on the first read of ColorContext and released in
            /// Dispose. All other members are forwarded.
            /// </summary>
            private IColorContext? colorContext = null;

            public PixelFormatInfoWrapper(IPixelFormatInfo pixelFormatInfo)
                : base(pixelFormatInfo)
            {
            }

            protected override void Dispose(bool disposing)
            {
                DisposableUtil.Free(ref colorContext, disposing);
                base.Dispose(disposing);
            }

            public PixelFormatNumericRepresentation NumericRepresentation => InnerRef.NumericRepresentation;
            public bool SupportsTransparency => InnerRef.SupportsTransparency;
            public int BitsPerPixel => InnerRef.BitsPerPixel;
            public int ChannelCount => InnerRef.ChannelCount;
            public IReadOnlyList<IReadOnlyList<byte>> ChannelMasks => InnerRef.ChannelMasks;
            /// <summary>
            /// Computed by CreateColorContext and cached. A null result is not cached, so it is
            /// asked for again on the next read.
            /// </summary>
            public IColorContext? ColorContext => colorContext ?? (colorContext = CreateColorContext());
            public PixelFormat PixelFormat => InnerRef.PixelFormat;
            public string Author => InnerRef.Author;
            public ImagingComponentID ComponentID => this.InnerRef.ComponentID;
            public ImagingComponentType ComponentType => InnerRef.ComponentType;
            public string FriendlyName => InnerRef.FriendlyName;
            public ImagingComponentSigning SigningStatus => InnerRef.SigningStatus;
            public string SpecificationVersion => InnerRef.SpecificationVersion;
            public VendorID Vendor => InnerRef.Vendor;
            public string Version => InnerRef.Version;
        }

        /// <summary>
        /// Picks the destination pixel type from dstPixelFormat and builds a
        /// SolidColorTransformedBitmap of that type.
        /// </summary>
        private static class SolidColorTransformedBitmap
        {
            public static IBitmapSource Create(
                IImagingFactory imagingFactory,
                IBitmapSource source,
                IColorProfile? sourceColorProfile,
                IColorProfile? dstColorProfile,
                in PixelFormat dstPixelFormat)
            {
                // Dispatch is on the destination format, not the source's.
                return PixelFormats.Invoke(
                    CreateSolidColorTransformedBitmapTFunc.Instance,
                    in dstPixelFormat,
                    (imagingFactory, source, sourceColorProfile, dstColorProfile));
            }

            private sealed class CreateSolidColorTransformedBitmapTFunc
                : IPixelFormatFunc<(
                    IImagingFactory imagingFactory,
                    IBitmapSource source,
                    IColorProfile? sourceColorProfile,
                    IColorProfile? dstColorProfile),
                    IBitmapSource>
            {
                /// <summary>
                /// Stateless shared instance passed to PixelFormats.Invoke.
                /// </summary>
                public static CreateSolidColorTransformedBitmapTFunc Instance { get; } = new();

                public IBitmapSource Invoke<TDstPixel>(in (
                    IImagingFactory imagingFactory,
                    IBitmapSource source,
                    IColorProfile? sourceColorProfile,
                    IColorProfile? dstColorProfile) context)
                    where TDstPixel : unmanaged, INaturalPixelInfo
                {
                    // The imaging factory, the source and both profiles are passed on to the typed
                    // bitmap.
                    return new SolidColorTransformedBitmap<TDstPixel>(context.imagingFactory, context.source, context.sourceColorProfile, context.dstColorProfile);
                }

                /// <summary>
                /// The explicit interface member forwards to the public generic method.
                /// </summary>
                IBitmapSource IPixelFormatFunc<(
                    IImagingFactory imagingFactory,
                    IBitmapSource source,
                    IColorProfile? sourceColorProfile,
                    IColorProfile? dstColorProfile),
                    IBitmapSource>.Invoke<TPixel>(in (
                    IImagingFactory imagingFactory,
                    IBitmapSource source,
                    IColorProfile? sourceColorProfile,
                    IColorProfile? dstColorProfile) context)
                    => Invoke<TPixel>(in context);
            }
        }

        /// <summary>
        /// Base for transforms produced by the inner factory. The inner COM object is the output
        /// that pixels are read from, and a separate reference keeps the input source alive and
        /// exposes it as Source.
        /// </summary>
        protected abstract class WicBitmapSourceTransformComObjectRefWrapper
            : ComObjectRefWrapper<IBitmapSource>, IBitmapSource, IBitmapSourceTransform
        {
            private IBitmapSource source;

            protected WicBitmapSourceTransformComObjectRefWrapper(IBitmapSource output, IBitmapSource source)
                : base(output)
            {
                // Takes its own reference to the input, so the caller may release theirs.
                this.source = source.CreateRef();
            }

            protected override void Dispose(bool disposing)
            {
                DisposableUtil.Free(ref source, disposing);
                base.Dispose(disposing);
            }

            /// <summary>
            /// Returns the held reference without adding one, so a caller must not dispose it.
            /// </summary>
            public IBitmapSource Source => source;
            public PixelFormat PixelFormat => InnerRef.PixelFormat;
            public SizeInt32 Size => InnerRef.Size;
            public Vector2Double Resolution => InnerRef.Resolution;

            /// <summary>
            /// Pixels are read from the output, never from Source.
            /// </summary>
            public unsafe void CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect) =>
                InnerRef.CopyPixels(pBuffer, bufferStride, bufferSize, srcRect);

            public IPalette? GetPalette() => InnerRef.GetPalette();
            unsafe void IBitmapSource.CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect) => CopyPixels(pBuffer, bufferStride, bufferSize, srcRect);
        }

        /// <summary>
        /// Same role as the COM wrapper base above, but the output can be any IBitmapSource, held
        /// in a field rather than as the wrapper's inner object.
        /// </summary>
        protected abstract class WicBitmapSourceTransformWrapper
            : RefTrackedObject, IBitmapSource, IBitmapSourceTransform
        {
            private IBitmapSource output;
            private IBitmapSource source;

            /// <summary>
            /// Takes ownership of the output without adding a reference, while the source gets its
            /// own reference.
            /// </summary>
            protected WicBitmapSourceTransformWrapper(IBitmapSource outputTakeOwnership, IBitmapSource source)
            {
                this.output = outputTakeOwnership;
                this.source = source.CreateRef();
            }

            /// <summary>
            /// Releases the output before the source it was built from.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                DisposableUtil.Free(ref output, disposing);
                DisposableUtil.Free(ref source, disposing);
                base.Dispose(disposing);
            }

            public IBitmapSource Source => source;
            /// <summary>
            /// Format, size, resolution, pixels and palette all come from the output.
            /// </summary>
            public PixelFormat PixelFormat => output.PixelFormat;
            public SizeInt32 Size => output.Size;
            public Vector2Double Resolution => output.Resolution;

            public unsafe void CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect) =>
                output.CopyPixels(pBuffer, bufferStride, bufferSize, srcRect);

            public IPalette? GetPalette() => output.GetPalette();
            unsafe void IBitmapSource.CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect) => CopyPixels(pBuffer, bufferStride, bufferSize, srcRect);
        }

        /// <summary>
        /// Wraps the inner factory's clipper, which CreateBitmapClipper uses when the source cannot
        /// clip itself.
        /// </summary>
        private sealed class WicBitmapClipper
            : WicBitmapSourceTransformComObjectRefWrapper
        {
            /// <summary>
            /// The requested rectangle, recorded with the wrapper.
            /// </summary>
            private readonly RectInt32 rect;

            public WicBitmapClipper(IImagingFactory factory, IBitmapSource source, RectInt32 rect)
                : base(factory.CreateBitmapClipper(source, rect), source)
            {
                this.rect = rect;
            }
        }

        /// <summary>
        /// Wraps the inner factory's flip-rotator, used for non-identity options on sources that
        /// are not solid colors.
        /// </summary>
        private sealed class WicBitmapFlipRotator
            : WicBitmapSourceTransformComObjectRefWrapper
        {
            private readonly BitmapTransformOptions options;

            public WicBitmapFlipRotator(IImagingFactory factory, IBitmapSource source, BitmapTransformOptions options)
                : base(factory.CreateBitmapFlipRotator(source, options), source)
            {
                this.options = options;
            }
        }

        /// <summary>
        /// Wraps the inner factory's scaler. It serves interpolation modes not handled in managed
        /// code, and nearest-neighbor on pixel sizes without a matching struct.
        /// </summary>
        private sealed class WicBitmapScaler
            : WicBitmapSourceTransformComObjectRefWrapper
        {
            private readonly SizeInt32 dstSize;
            private readonly BitmapInterpolationMode mode;

            /// <summary>
            /// Convenience overload that splits a size into width and height.
            /// </summary>
            public WicBitmapScaler(IImagingFactory factory, IBitmapSource source, SizeInt32 dstSize, BitmapInterpolationMode mode)
                : this(factory, source, dstSize.Width, dstSize.Height, mode)
            {
            }

            public WicBitmapScaler(IImagingFactory factory, IBitmapSource source, int dstWidth, int dstHeight, BitmapInterpolationMode mode)
                : base(factory.CreateBitmapScaler(source, dstWidth, dstHeight, mode), source)
            {
                // The target size and mode are recorded with the wrapper.
                dstSize = new SizeInt32(dstWidth, dstHeight);
                this.mode = mode;
            }
        }

        private sealed partial class WicColorTransformedBitmap
            : WicBitmapSourceTransformWrapper
        {
            private IColorProfile? sourceColorProfile;
            private IColorProfile? dstColorProfile;

            /// <summary>
            /// The output is built by CreateOutput before the body runs. The constructor then
            /// records profiles created from both contexts.
            /// </summary>
            public WicColorTransformedBitmap(
                IImagingFactory innerFactory,
                IBitmapSource source,
                IColorContext? sourceColorContext,
                IColorContext? dstColorContext,
                in PixelFormat dstPixelFormat)
                : base(CreateOutput(innerFactory, source, sourceColorContext, dstColorContext, dstPixelFormat), source)
            {
                sourceColorProfile = ColorProfile.Create(sourceColorContext);
                dstColorProfile = ColorProfile.Create(dstColorContext);
            }

            /// <summary>
            /// Formats outside the compatible set are converted to 64-bit RGBA before the color
            /// transform. The caller owns the returned reference in both branches.
            /// </summary>
            private static IBitmapSource EnsureWicColorTransformerCompatibleFormat(IBitmapSource source)
            {
                // Returns a new reference in either branch, so the caller can release the result
                // without checking which branch ran.
                var sourcePixelFormat = source.PixelFormat;

                // Add a format conversion bitmap to ensure a WIC-compatible format
                if (!IsWicColorTransformerCompatibleFormat(in sourcePixelFormat))
                {
                    // The converter targets 64-bit RGBA, which keeps 16 bits per channel.
                    return source.CreateFormatConverter<ColorRgba64>();
                }
                else
                {
                    return source.CreateRef();
                }
            }
        }

        /// <summary>
        /// A format conversion whose output comes from the transform CreateOutput builds. The
        /// conversion settings are also recorded on the wrapper.
        /// </summary>
        private sealed class WicFormatConvertedBitmap
            : WicBitmapSourceTransformWrapper
        {
            private readonly BitmapDitherType ditherType;
            private IObjectRef? palette;
            private readonly double alphaThresholdPercent;
            private readonly BitmapPaletteType paletteTranslate;

            /// <summary>
            /// Every setting goes to CreateOutput, and the source goes to the base, which takes its
            /// own reference to it.
            /// </summary>
            public WicFormatConvertedBitmap(
                IImagingFactory innerFactory,
                IBitmapSource source,
                in PixelFormat dstPixelFormat,
                BitmapDitherType dither,
                IPalette? palette,
                double alphaThresholdPercent,
                BitmapPaletteType paletteTranslate)
                : base(
                    CreateOutput(innerFactory, source, dstPixelFormat, dither, palette, alphaThresholdPercent, paletteTranslate),
                    source)
            {
                this.ditherType = dither;
                // Stored as the palette's innermost object, looking through any wrappers.
                this.palette = palette?.GetInnermostRef();
                this.alphaThresholdPercent = alphaThresholdPercent;
                this.paletteTranslate = paletteTranslate;
            }

            /// <summary>
            /// dstPixelFormat is taken by value because the lambda below captures it, and C#
            /// lambdas cannot capture in parameters.
            /// </summary>
            private static IBitmapSource CreateOutput(
                IImagingFactory innerFactory,
                IBitmapSource source,
                PixelFormat dstPixelFormat,
                BitmapDitherType dither,
                IPalette? palette,
                double alphaThresholdPercent,
                BitmapPaletteType paletteTranslate)
            {
                // These references are kept for the lifetime of the per-thread transform and
                // listed so it can release them. Each thread builds its own converter from them.
                var innerFactoryRef = innerFactory.CreateRef();
                var sourceRef = source.CreateRef();
                var paletteRef = palette?.CreateRef();

                // The lambda uses the added references rather than the caller's arguments, so it
                // does not depend on the caller keeping those alive. The listed references can
                // include null when no palette was given.
                return new PerThreadBitmapSourceTransform(
                    source,
                    () => innerFactoryRef.CreateFormatConvertedBitmap(
                        sourceRef,
                        in dstPixelFormat,
                        dither,
                        paletteRef,
                        alphaThresholdPercent,
                        paletteTranslate),
                    [
                        innerFactoryRef,
                        sourceRef,
                        paletteRef,
                    ]);
            }
        }
    }
}
