/*
 * Collects the whole of one input image into a single bitmap and publishes it, with the origin of
 * the full output rectangle, as this analysis effect's output object property. OnInitialize makes
 * an AnalysisTransform the only transform node. OnProcessingBegin allocates a bitmap the size of
 * the full output rectangle. OnProcessAnalysisResults copies each incoming tile into that bitmap
 * at its offset from the rectangle's origin. OnProcessingFinished wraps the bitmap in a
 * PassthroughAnalysisData, sets it on the Output property, and then frees the transform's own
 * bitmap and resets the rectangle.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects;

public static partial class PassthroughAnalysisDataExtensions
{
    /// <summary>
    /// Requests the bitmap in the premultiplied float format that the transform stores it in.
    /// </summary>
    public static PaintDotNet.Imaging.IBitmap<ColorPrgba128Float> GetBitmapPrgba128Float(this IPassthroughAnalysisData data)
        => data.GetBitmap<ColorPrgba128Float>();

    /// <summary>
    /// Requests the bitmap in the straight-alpha float format through the same generic GetBitmap.
    /// </summary>
    public static PaintDotNet.Imaging.IBitmap<ColorRgba128Float> GetBitmapRgba128Float(this IPassthroughAnalysisData data)
        => data.GetBitmap<ColorRgba128Float>();
}

public sealed partial class PassthroughAnalysisEffect
    : CustomEffect<PassthroughAnalysisEffect.Props>,
      IAnalysisEffect
{
    public PassthroughAnalysisEffect(IDeviceEffectFactory factory) : base(factory)
    {
    }

    public PassthroughAnalysisEffect(IDeviceEffectFactory factory, IDeviceImage input)
        : this(factory)
    {
        // The image is wired to input index 0, which is the effect's only input.
        Properties.Input.Set(input);
    }

    private sealed partial class PassthroughAnalysisData : RefTrackedObject, IPassthroughAnalysisData
    {
        /// <summary>
        /// This is the top-left of the full output rectangle, and bitmap pixel (0,0) corresponds to
        /// it.
        /// </summary>
        private readonly Rendering.Point2Int32 location;
        private Imaging.ILockedBitmap<ColorPrgba128Float>? bitmap;

        public PassthroughAnalysisData(Rendering.Point2Int32 location, Imaging.ILockedBitmap<ColorPrgba128Float> bitmap)
        {
            this.location = location;
            // The data object holds its own reference to the bitmap, so it stays usable after the
            // transform frees its bitmap in OnProcessingFinished.
            this.bitmap = bitmap.CreateRefT();
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.bitmap, disposing);
            base.Dispose(disposing);
        }

        public Rendering.Point2Int32 Location => this.location;

        public RegionPtr<Rendering.Vector4Float> AsRegionPtr()
        {
            // Reinterprets each pixel as four floats, without converting premultiplied values.
            return this.bitmap!.AsRegionPtr().Cast<Rendering.Vector4Float>();
        }

        /// <summary>
        /// Explicit interface implementation that routes to this class's own GetBitmap overload.
        /// </summary>
        Imaging.IBitmap IPassthroughAnalysisData.GetBitmap(in Imaging.PixelFormat format)
            => this.GetBitmap(in format);
    }

    public sealed class Props : CustomEffectProperties
    {
        protected override CustomEffectImpl CreateImpl()
        {
            return new Impl();
        }

        protected internal override EffectRegistrationType GetRegistrationType()
        {
            return EffectRegistrationType.SimpleCpu;
        }

        protected internal override string GetDisplayName()
        {
            return "Passthrough Analysis";
        }

        protected internal override string GetCategory()
        {
            return EffectCategories.Analysis;
        }

        protected internal override string GetAuthor()
        {
            return "Paint.NET";
        }

        protected internal override string GetDescription()
        {
            return "A generic passthrough analysis effect that pipes the input image to the output analysis data.";
        }

        public EffectInputAccessor Input => CreateInputAccessor(0);
        /// <summary>
        /// The analysis result is filled in by AnalysisTransform.OnProcessingFinished once every
        /// tile has been copied.
        /// </summary>
        public EffectPropertyAccessor<IPassthroughAnalysisData> Output => CreateObjectRefPropertyAccessor<IPassthroughAnalysisData>(0);
    }

    private sealed class Impl : CustomEffectImpl<Props>
    {
        public Impl()
        {
        }

        public int InputCount => 1;

        protected override void OnInitialize()
        {
            using AnalysisTransform transform = new(this.EffectContext, this.Properties.Output);
            // Because this is the only node, every input tile passes through this transform's
            // analysis callbacks.
            this.TransformGraph.SetSingleTransformNode(transform);
            base.OnInitialize();
        }

        private sealed class AnalysisTransform
            : PassthroughAnalysisTransform<ColorPrgba128Float>
        {
            /// <summary>
            /// The accessor is kept so the finished result can be written back, and Dispose clears
            /// it.
            /// </summary>
            private EffectPropertyAccessor<IPassthroughAnalysisData> outputProperty;

            private RectInt32 outputRect;
            private Imaging.ILockedBitmap<ColorPrgba128Float>? bitmap;

            public AnalysisTransform(IDeviceEffectContext effectContext, in EffectPropertyAccessor<IPassthroughAnalysisData> outputProperty)
                : base(effectContext)
            {
                this.outputProperty = outputProperty;
            }

            protected override void Dispose(bool disposing)
            {
                this.outputProperty = default;
                DisposableUtil.Free(ref this.bitmap, disposing);
                base.Dispose(disposing);
            }

            protected override void OnProcessingBegin(RectInt32 fullOutputRect)
            {
                this.outputRect = fullOutputRect;
                // For example, a full output rectangle at (10,20) sized 100x50 gives a 100x50
                // bitmap, and (10,20) is remembered as its origin.
                this.bitmap = Imaging.BitmapAllocator.Allocate<ColorPrgba128Float>(fullOutputRect.Size);
            }

            protected override void OnProcessAnalysisResults(RegionPtr<ColorPrgba128Float> results, Rendering.Point2Int32 outputLocation)
            {
                // Tile coordinates are turned into bitmap coordinates by subtracting the rectangle
                // origin. For example, a tile at (42,30) with origin (10,20) lands at (32,10) in
                // the bitmap.
                RegionPtr<ColorPrgba128Float> dstRegion = this.bitmap.NotNull()
                    .AsRegionPtr()
                    .Slice(new(outputLocation.X - this.outputRect.X, outputLocation.Y - this.outputRect.Y, results.Size));

                results.CopyTo(dstRegion);
            }

            protected override void OnProcessingFinished()
            {
                using PassthroughAnalysisData data = new(this.outputRect.Location, this.bitmap.NotNull());

                ref EffectPropertyAccessor<IPassthroughAnalysisData> prop = ref this.outputProperty;
                IPassthroughAnalysisData value = data;
                // The accessor is used by reference so the value is set through the stored field.
                prop.SetValue(in value);

                // Frees the transform's reference and clears the rectangle, so the next pass
                // starts over from OnProcessingBegin.
                DisposableUtil.Free(ref this.bitmap);
                this.outputRect = default;
            }
        }
    }
}
