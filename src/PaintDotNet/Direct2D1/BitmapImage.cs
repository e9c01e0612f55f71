/*
 * Wraps a Direct2D device image together with an optional color context and an alpha mode, and
 * builds the effect graph that turns a bitmap into such an image. `ProcessImage` chains three
 * stages on a device context: a pre-processing effect (alpha-to-white, make opaque, un-premultiply
 * or a plain precision pass), an optional color-management conversion, and an optional
 * premultiply. `GetUpgradedPrecision` picks the buffer precision shared by every stage when the
 * caller leaves it `Unknown`. The wrapper owns its image and color context from construction and
 * frees both in `Dispose`. `Create` forwards its arguments unchanged to `CreateImpl`.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using PaintDotNet.Interop;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Direct3D;
using PaintDotNet.Rendering;
using System;
using System.Collections.Immutable;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using TerraFX.Interop.DirectX;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using W = TerraFX.Interop.Windows.Windows;
using PaintDotNet.Direct2D;

namespace PaintDotNet.Direct2D1
{
    internal sealed partial class BitmapImage
        : ComObjectRefWrapper<IDeviceImage>,
        IBitmapImage,
        ICustomImage
    {
        /// <summary>
        /// Union of the three `BitmapImageOptions` flags this class recognizes.
        /// </summary>
        private const BitmapImageOptions allOptions
            = BitmapImageOptions.DoNotCache
            | BitmapImageOptions.UseStraightAlpha
            | BitmapImageOptions.DisableColorSpaceConversion;

        /// <summary>
        /// Owned reference, handed over by the constructor and released in `Dispose`; the base
        /// wrapper is built from the same image.
        /// </summary>
        private IDeviceImage image;
        /// <summary>
        /// Owned like `image`, but may be null when no color context is known.
        /// </summary>
        private IDeviceColorContext? colorContext;
        private readonly AlphaMode alphaMode;

        public static IBitmapImage Create(
            IDeviceContext deviceContext,
            IBitmapSource source,
            IDeviceColorContext? sourceColorContext,
            BufferPrecision precision,
            BitmapImageOptions options)
        {
            return CreateImpl(
                deviceContext,
                source,
                sourceColorContext,
                precision,
                options);
        }

        private enum ImagePreProcessing
        {
            AlphaToWhiteStraight,
            AlphaToWhitePremultiplied,
            EnsurePrecisionOnly,
            MakeOpaque,
            UnPremultiply,
        }

        private enum ImagePostProcessing
        {
            None,
            Premultiply,
        }

        /// <summary>
        /// Chooses the reinterpreting wrapper by source kind: if the source can be viewed as an
        /// `IBitmap`, it wraps that bitmap, otherwise it wraps the source itself, both with
        /// `newPixelFormat`.
        /// </summary>
        private static IBitmapSource CreateReinterpretedBitmap(
            IBitmapSource source,
            PixelFormat newPixelFormat)
        {
            using ByRefHandle<IBitmap> sourceBitmapOrNull = source.TryCastOrCreateRefUnsafe<IBitmap>();

            if (sourceBitmapOrNull.Ref is not null)
            {
                return new ReinterpretedBitmap(sourceBitmapOrNull.Ref, newPixelFormat);
            }
            else
            {
                return new ReinterpretedBitmapSource(source, in newPixelFormat);
            }
        }
        /// <summary>
        /// Returns null rather than throwing when the bitmap cannot be made on the device: either
        /// dimension above `MaximumBitmapSize`, or out of system or video memory. For example, with
        /// a maximum of 16384, a 20000×100 source gives null without trying. Any other exception
        /// propagates.
        /// </summary>
        private static IDeviceImage? TryCreateDeviceBitmap(
            IDeviceContext deviceContext,
            IBitmapSource source)
        {
            int maxSize = deviceContext.MaximumBitmapSize;
            SizeInt32 sourceSize = source.Size;

            if (sourceSize.Width <= maxSize && sourceSize.Height <= maxSize)
            {
                try
                {
                    // Null bitmap properties are passed, so the device context's defaults apply.
                    return deviceContext.CreateBitmap(source, null);
                }
                catch (Exception ex) when (ex is OutOfMemoryException or OutOfVideoMemoryException)
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Only an `IDeviceContext2` exposes a color context, so older contexts yield null, which
        /// later turns color conversion off.
        /// </summary>
        private static IDeviceColorContext? GetColorContext(IDeviceContext deviceContext)
        {
            using RefHandle<IDeviceContext2> deviceContext2 = deviceContext.TryCastOrCreateRef<IDeviceContext2>();
            if (deviceContext2.Ref is not null)
            {
                return deviceContext2.Ref.GetColorContext();
            }

            return null;
        }

        /// <summary>
        /// Takes ownership: the caller's `image` and `colorContext` references are set to null, so
        /// the caller must not free them afterwards.
        /// </summary>
        private BitmapImage(
            ref IDeviceImage image,
            ref IDeviceColorContext? colorContext,
            AlphaMode alphaMode)
            : base(image)
        {
            this.image = image;
            image = null!;
            this.colorContext = colorContext;
            colorContext = null;
            this.alphaMode = alphaMode;
        }

        /// <summary>
        /// Frees the image and color context held here before the base wrapper runs its own
        /// disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.image, disposing);
            DisposableUtil.Free(ref this.colorContext, disposing);
            base.Dispose(disposing);
        }

        /// <summary>
        /// Returns a new reference to the inner image; the caller owns and must release it.
        /// </summary>
        IDeviceImage ICustomImage.CreateInnerImageRef()
        {
            return this.image.CreateRef();
        }

        public IDirect2DFactory Factory
        {
            get
            {
                return this.image.Factory;
            }
        }

        public IDeviceColorContext? ColorContext => this.colorContext;

        public AlphaMode AlphaMode => this.alphaMode;

        /// <summary>
        /// Forwards to the wrapped image so the factory is the one that created it.
        /// </summary>
        unsafe TerraFX.Interop.Windows.HRESULT IFactoryProperty.GetFactory(ID2D1Factory7** ppFactory)
        {
            return image.GetFactory(ppFactory);
        }

        /// <summary>
        /// Marker member with no behavior.
        /// </summary>
        void IInternalImpl.InternalImplementationOnly()
        {
        }

        #region Image Processing Pipeline

        /// <summary>
        /// Conversion happens only when both contexts are known and not definitely equal; a null on
        /// either side means no conversion.
        /// </summary>
        private static bool IsColorConversionRequired(
            IDeviceColorContext? dstColorContext,
            IDeviceColorContext? sourceColorContext)
        {
            return dstColorContext is not null
                && sourceColorContext is not null
                && !dstColorContext.IsDefinitelyEqualTo(sourceColorContext);
        }

        /// <summary>
        /// Composes the pipeline. Without color conversion, two combinations are rewritten before
        /// any effect is built. Un-premultiply followed by premultiply cancels out, leaving only a
        /// precision pass. Straight alpha-to-white followed by premultiply equals the premultiplied
        /// alpha-to-white shader, since white times alpha is alpha in every channel. Each rewrite
        /// recurses once with post-processing `None`, which matches neither rewrite, so recursion
        /// stops.
        /// </summary>
        private static IDeviceImage ProcessImage(
            IDeviceContext deviceContext,
            IDeviceColorContext? dstColorContext,
            IDeviceImage image,
            in PixelFormat sourcePixelFormat,
            ImagePreProcessing preProcessing,
            IDeviceColorContext? sourceColorContext,
            ImagePostProcessing postProcessing,
            BufferPrecision precision)
        {
            bool needColorConversion = IsColorConversionRequired(dstColorContext, sourceColorContext);

            if (!needColorConversion)
            {
                if (preProcessing == ImagePreProcessing.UnPremultiply &&
                    postProcessing == ImagePostProcessing.Premultiply)
                {
                    return ProcessImage(
                        deviceContext,
                        dstColorContext,
                        image,
                        in sourcePixelFormat,
                        ImagePreProcessing.EnsurePrecisionOnly,
                        sourceColorContext,
                        ImagePostProcessing.None,
                        precision);
                }
                else if (preProcessing == ImagePreProcessing.AlphaToWhiteStraight &&
                    postProcessing == ImagePostProcessing.Premultiply)
                {
                    return ProcessImage(
                        deviceContext,
                        dstColorContext,
                        image,
                        in sourcePixelFormat,
                        ImagePreProcessing.AlphaToWhitePremultiplied,
                        sourceColorContext,
                        ImagePostProcessing.None,
                        precision);
                }
            }

            // Resolved once so the pre, convert and post stages all run at the same precision.
            BufferPrecision upgradedPrecision = GetUpgradedPrecision(
                in sourcePixelFormat,
                precision,
                preProcessing,
                needColorConversion,
                postProcessing);

            IDeviceImage preProcessedImage = PreProcessImage(
                deviceContext,
                image,
                preProcessing,
                upgradedPrecision);

            if (needColorConversion)
            {
                IDeviceImage colorConverted = ColorConvertImage(
                    deviceContext,
                    dstColorContext,
                    preProcessedImage,
                    sourceColorContext,
                    upgradedPrecision);

                // The converted effect becomes the current stage, replacing the reference held for
                // the pre-processed image.
                preProcessedImage = preProcessedImage.ReplaceRef(colorConverted);
            }

            // Post-processing is skipped entirely for `None`, so no extra precision node is added
            // at the end.
            if (postProcessing != ImagePostProcessing.None)
            {
                IDeviceImage postProcessedImage = PostProcessImage(
                    deviceContext,
                    preProcessedImage,
                    postProcessing,
                    upgradedPrecision);

                preProcessedImage = preProcessedImage.ReplaceRef(postProcessedImage);
            }

            return preProcessedImage;
        }

        /// <summary>
        /// Builds a single effect node for the requested pre-processing step, feeds it `image`, and
        /// sets the shared precision. The parameter is named `postProcessing`, but it holds an
        /// `ImagePreProcessing` value. An unknown value throws `InternalErrorException`.
        /// </summary>
        private static IDeviceImage PreProcessImage(
            IDeviceContext deviceContext,
            IDeviceImage image,
            ImagePreProcessing postProcessing,
            BufferPrecision precision)
        {
            switch (postProcessing)
            {
                case BitmapImage.ImagePreProcessing.AlphaToWhiteStraight:
                    {
                        PixelShaderEffect<AlphaToWhiteStraightShader> alphaToOne = new(deviceContext);
                        alphaToOne.SetInput(0, image);
                        alphaToOne.Properties.Precision.SetValue(precision);
                        return alphaToOne;
                    }

                case BitmapImage.ImagePreProcessing.AlphaToWhitePremultiplied:
                    {
                        PixelShaderEffect<AlphaToWhitePremultipliedShader> alphaToOne = new(deviceContext);
                        alphaToOne.SetInput(0, image);
                        alphaToOne.Properties.Precision.SetValue(precision);
                        return alphaToOne;
                    }

                case BitmapImage.ImagePreProcessing.EnsurePrecisionOnly:
                    return EnsurePrecision(deviceContext, image, precision);

                case BitmapImage.ImagePreProcessing.MakeOpaque:
                    {
                        MakeOpaqueEffect effect = new(deviceContext);
                        effect.Properties.Input.Set(image);
                        effect.Properties.Precision.SetValue(precision);
                        return effect;
                    }

                case BitmapImage.ImagePreProcessing.UnPremultiply:
                    {
                        UnPremultiplyEffect effect = new(deviceContext);
                        effect.Properties.Input.Set(image);
                        effect.Properties.Precision.SetValue(precision);
                        return effect;
                    }

                default:
                    throw new InternalErrorException(
                        ExceptionUtil.InvalidEnumArgumentException(
                            postProcessing,
                            nameof(postProcessing)));
            }
        }

        /// <summary>
        /// Checks again whether conversion is needed, so it can be called directly. When no
        /// conversion applies, it only enforces precision. Otherwise it builds a color-management
        /// effect at best quality.
        /// </summary>
        private static IDeviceImage ColorConvertImage(
            IDeviceContext deviceContext,
            IDeviceColorContext? dstColorContext,
            IDeviceImage image,
            IDeviceColorContext? sourceColorContext,
            BufferPrecision precision)
        {
            if (dstColorContext is null ||
                sourceColorContext is null ||
                dstColorContext.IsDefinitelyEqualTo(sourceColorContext))
            {
                return EnsurePrecision(deviceContext, image, precision);
            }

            ColorManagementEffect colorManagementEffect = new(deviceContext);
            colorManagementEffect.Properties.Source.Set(image);
            // Input is declared straight alpha, which fits the pipeline order: un-premultiplying
            // happens before this stage and premultiplying after it.
            colorManagementEffect.Properties.AlphaMode.SetValue(ColorManagementAlphaMode.Straight);
            colorManagementEffect.Properties.DestinationColorContext.SetValue(dstColorContext);
            colorManagementEffect.Properties.SourceColorContext.SetValue(sourceColorContext);
            colorManagementEffect.Properties.Quality.SetValue(ColorManagementQuality.Best);
            colorManagementEffect.Properties.Precision.SetValue(precision);
            return colorManagementEffect;
        }

        /// <summary>
        /// The `Premultiply` case builds one premultiply effect at the given precision. `None` only
        /// enforces precision, and unknown values throw.
        /// </summary>
        private static IDeviceImage PostProcessImage(
            IDeviceContext deviceContext,
            IDeviceImage image,
            ImagePostProcessing postProcessing,
            BufferPrecision precision)
        {
            switch (postProcessing)
            {
                case BitmapImage.ImagePostProcessing.None:
                    return EnsurePrecision(deviceContext, image, precision);

                case BitmapImage.ImagePostProcessing.Premultiply:
                    {
                        PremultiplyEffect effect = new(deviceContext);
                        effect.Properties.Input.Set(image);
                        effect.Properties.Precision.SetValue(precision);
                        return effect;
                    }

                default:
                    throw new InternalErrorException(
                        ExceptionUtil.InvalidEnumArgumentException(
                            postProcessing,
                            nameof(postProcessing)));
            }
        }

        /// <summary>
        /// An explicit precision is returned unchanged. With `Unknown`, a wider precision is chosen
        /// only when a stage does arithmetic on color values: un-premultiply, color conversion or
        /// premultiply. Alpha-to-white and make-opaque do not count. Otherwise `Unknown` is
        /// returned.
        /// </summary>
        private static BufferPrecision GetUpgradedPrecision(
            in PixelFormat sourcePixelFormat,
            BufferPrecision precision,
            ImagePreProcessing preProcessing,
            bool needColorConversion,
            ImagePostProcessing postProcessing)
        {
            if (precision != BufferPrecision.Unknown)
            {
                return precision;
            }

            // `|` binds tighter than `||`, so this is simply true if any of the three conditions
            // holds.
            bool needsMath =
                preProcessing == BitmapImage.ImagePreProcessing.UnPremultiply |
                needColorConversion ||
                postProcessing == BitmapImage.ImagePostProcessing.Premultiply;

            if (needsMath)
            {
                // Uses integer bytes per pixel. A 32-bit format gives 4, so `Float32` is chosen.
                // An 8-bit format gives 1, so `Float16` is chosen. A 12-bit format also truncates
                // to 1 and gets `Float16`.
                BufferPrecision upgradedPrecision = sourcePixelFormat.GetBitsPerPixel() / 8 > 1
                  ? BufferPrecision.Float32
                  : BufferPrecision.Float16;

                return upgradedPrecision;
            }
            else
            {
                return precision;
            }
        }

        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(
            0,
            D2D1Filter.MinMagMipPoint)]
        [D2DGeneratedPixelShaderDescriptor]
        [SuppressMessage("Performance", "CA1822:Mark members as static", Justification = "Required by HLSL compiler")]
        internal readonly partial struct AlphaToWhiteStraightShader : IPixelShader<AlphaToWhiteStraightShader>
        {
            /// <summary>
            /// Uses the default pixel-shader transform; the attributes declare one simple input
            /// sampled with point filtering, so each output pixel reads exactly its own input
            /// pixel.
            /// </summary>
            static IPixelShaderTransformImpl IPixelShader<AlphaToWhiteStraightShader>.CreateTransform(in AlphaToWhiteStraightShader shader)
            {
                return PixelShaderTransforms.CreateDefault(in shader);
            }

            /// <summary>
            /// Replaces color with white and keeps the input alpha, in straight form. For example,
            /// input (0.2, 0.4, 0.6, 0.5) becomes (1, 1, 1, 0.5).
            /// </summary>
            public Float4 Execute()
            {
                Float4 input = D2D.GetInput(0);

                return new Float4(1, 1, 1, input.A);
            }

            /// <summary>
            /// Unmanaged stdcall entry point that creates an effect instance for this shader into
            /// `effectImpl` and returns the resulting HRESULT as an int.
            /// </summary>
            [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
            internal static unsafe int ExportStraightEffect(void** effectImpl)
            {
                return D2D1PixelShaderEffect.CreateEffectUnsafe<AlphaToWhiteStraightShader>(effectImpl);
            }
        }

        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(
            0,
            D2D1Filter.MinMagMipPoint)]
        [D2DGeneratedPixelShaderDescriptor]
        [SuppressMessage("Performance", "CA1822:Mark members as static", Justification = "Required by HLSL compiler")]
        internal readonly partial struct AlphaToWhitePremultipliedShader : IPixelShader<AlphaToWhitePremultipliedShader>
        {
            /// <summary>
            /// Default transform, with the same single point-sampled input as the straight variant.
            /// </summary>
            static IPixelShaderTransformImpl IPixelShader<AlphaToWhitePremultipliedShader>.CreateTransform(in AlphaToWhitePremultipliedShader shader)
            {
                return PixelShaderTransforms.CreateDefault(in shader);
            }

            public Float4 Execute()
            {
                // Copies alpha into all four channels, which is white in premultiplied form. For
                // example, input alpha 0.5 gives (0.5, 0.5, 0.5, 0.5), which is (1, 1, 1, 0.5)
                // premultiplied.
                return D2D.GetInput(0).AAAA;
            }

            /// <summary>
            /// Unmanaged stdcall entry point that creates an effect instance for the premultiplied
            /// shader into `effectImpl`.
            /// </summary>
            [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
            internal static unsafe int ExportPremultipliedEffect(void** effectImpl)
            {
                return D2D1PixelShaderEffect.CreateEffectUnsafe<AlphaToWhitePremultipliedShader>(effectImpl);
            }
        }
        #endregion
    }
}
