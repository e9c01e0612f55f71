using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using PaintDotNet.Direct2D1;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PaintDotNet.Direct2D1.Effects
{
    /// <summary>
    /// This is a replacement for <see cref="T:PaintDotNet.Direct2D1.Effects.BitmapSourceEffect"/>.
    /// </summary>
    /// <remarks>
    /// <see cref="T:PaintDotNet.Direct2D1.Effects.BitmapSourceEffect"/> is somewhat complicated with
    /// its source <see cref="T:PaintDotNet.Direct2D1.ITransform"/> and automatic upscaling. All of
    /// this complication and mechanism is built-in to the built-in Bitmap Source effect, however.
    /// And this is a performance-sensitive, critical effect. Instead of trying to optimize and
    /// patch-up the built-in one, we'll just write our own.
    ///
    /// Complication and mechanism is removed and everything is direct where possible.
    ///
    /// Our source blits directly into the texture at the target tile's offset. Zero overhead, has to
    /// be as fast as the built-in one.
    ///
    /// Also implements a new "Opacity Metadata" property. This is used to communicate to the effect
    /// graph rendering pipeline that the given bitmap is an "opaqe" source, and thus all pixel writes
    /// can be bypassed and no pixel reads are needed. There is no "transparent" mode, this is just
    /// implicitly implied by a <see cref="T:PaintDotNet.Imaging.PixelAlphaMode"/> of
    /// <see cref="F:PaintDotNet.Imaging.PixelAlphaMode.Transparent"/>. "Alpha" mode is the equivalent
    /// of "transparent" in the new naming convention.
    /// </remarks>
    internal sealed class BitmapSourceEffect2
        : CustomEffect<BitmapSourceEffect2.Props>
    {
        public BitmapSourceEffect2(
            IDeviceEffectFactory factory)
            : base(factory)
        {
        }

        public sealed class Props
            : CustomEffectProperties
        {
            protected override CustomEffectImpl CreateImpl()
            {
                return new Impl();
            }


            /// <summary>
            /// Shared by every Props instance; the default is what the effect assumes when no
            /// opacity hint is supplied.
            /// </summary>
            private static readonly EffectPropertyValueSpec opacityMetadataSpec = new EffectPropertyValueSpec(
                BitmapSourceOpacityMetadata.Default);


            public Props()
            {
            }

            protected internal override string GetDisplayName()
            {
                return "Bitmap Source 2";
            }

            protected internal override string GetCategory()
            {
                return EffectCategories.Source;
            }

            protected internal override string GetAuthor()
            {
                return "Paint.NET";
            }

            protected internal override string GetDescription()
            {
                return "A simplified but more performant Bitmap Source.";
            }

            /// <summary>
            /// Property index 0; the indices must stay in step with the order the properties are
            /// registered.
            /// </summary>
            public EffectPropertyAccessor<IBitmapSource> BitmapSource
                => CreateObjectRefPropertyAccessor<IBitmapSource>(0);

            /// <summary>
            /// Property index 1. An opaque value tells the pipeline the bitmap has no transparency,
            /// so pixel reads and blending can be skipped; alpha handling otherwise follows the
            /// pixel format's alpha mode.
            /// </summary>
            public EffectPropertyAccessor<BitmapSourceOpacityMetadata> OpacityMetadata
                => CreateEnumPropertyAccessor<BitmapSourceOpacityMetadata>(1, opacityMetadataSpec);
        }

        private sealed class Impl
            : CustomEffectImpl<Props>
        {
            private SourceTransform? sourceTransform;
            private PixelShaderTransform<SwizzleRToRgbaShader>? convertRToRgbaTransform;

            public Impl()
            {
            }

            protected override void Dispose(bool disposing)
            {
                // Both transforms may still be null if they were never created, so each is
                // released through the helper that accepts an unset field.
                DisposableUtil.Free(ref this.sourceTransform, disposing);
                DisposableUtil.Free(ref this.convertRToRgbaTransform, disposing);

                base.Dispose(disposing);
            }

            protected override void OnInitialize()
            {
                // Resets opacity metadata to the same default its spec declares, so the property
                // holds a defined value before the base initialisation runs.
                this.Properties.OpacityMetadata.SetValue(BitmapSourceOpacityMetadata.Default);
                base.OnInitialize();
            }
        }

        private sealed class SourceTransform
            : Transform,
            ISourceTransform
        {
            private IBitmapSource? source;
            private readonly BitmapSourceOpacityMetadata opacityMetadata;

            private readonly PixelFormat sourcePixelFormat;
            private readonly int sourceBitsPerPixel;
            private readonly RectInt32 sourceBounds;

            public SourceTransform(
                IDeviceEffectContext effectContext,
                IBitmapSource source,
                BitmapSourceOpacityMetadata opacityMetadata)
                : base(effectContext)
            {
                // The transform keeps its own reference to the source, which Dispose releases; the
                // caller keeps ownership of the reference it passed in.
                this.source = CreateSourceRef(source);
                // Format, bits per pixel and bounds are read once here and fixed for the
                // transform's lifetime, so a different bitmap needs a new transform.
                this.sourcePixelFormat = this.source.PixelFormat;
                this.sourceBitsPerPixel = this.sourcePixelFormat.GetBitsPerPixel();
                // Bounds always start at the origin and span the bitmap's full size; the source
                // has no offset in the effect graph.
                this.sourceBounds = new RectInt32(Point2Int32.Zero, source.Size);

                this.opacityMetadata = opacityMetadata;
            }

            protected override void Dispose(bool disposing)
            {
                DisposableUtil.Free(ref this.source, disposing);
                base.Dispose(disposing);
            }

            /// <summary>
            /// A source transform has no graph inputs; pixels come from the bitmap, not from
            /// upstream effects.
            /// </summary>
            public override int InputCount => 0;
        }

        /// <summary>
        /// Convert R32-A32 buffer to RGBA.
        /// </summary>
        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DOutputBuffer(D2D1BufferPrecision.Unknown, D2D1ChannelDepth.Four)]
        [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct SwizzleRToRgbaShader
            : IPixelShader<SwizzleRToRgbaShader>
        {
            /// <inheritdoc/>
            static IPixelShaderTransformImpl IPixelShader<SwizzleRToRgbaShader>.CreateTransform(in SwizzleRToRgbaShader shader)
            {
                return PixelShaderTransforms.CreateDefault(shader);
            }

            /// <inheritdoc/>
            public Float4 Execute()
            {
                // Point filtering and trivial sampling mean this reads exactly the pixel under the
                // output position, with no interpolation between neighbouring samples.
                Float4 pixel = D2D.GetInput(0);
                // Copies the input's red channel into alpha and zeroes RGB, so a single-channel
                // buffer becomes a colour buffer whose only information is coverage. With zero
                // colour the result is valid premultiplied output for any alpha.
                return new Float4(Float3.Zero, pixel.R);
            }

            /// <summary>
            /// Native entry point that Direct2D calls to create the shader effect, which is why it
            /// uses the stdcall convention.
            /// </summary>
            [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateNativeEffect(void** effectImpl)
            {
                return D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleRToRgbaShader>(effectImpl);
            }
        }
    }
}
