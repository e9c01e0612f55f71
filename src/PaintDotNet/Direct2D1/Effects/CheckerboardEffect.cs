using ComputeSharp;
using ComputeSharp.D2D1;
using PaintDotNet.AppModel;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using PaintDotNet.VisualStyling;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// The checkerboard shown behind transparent pixels, as an image with no inputs that covers the
/// whole plane: squares of <see cref="Props.TileSize"/> (CheckerboardUtil's sizes) in the two
/// checkerboard colours, anchored at the origin of the image's pixel space, in
/// <see cref="Props.OutputColorSpace"/>. <see cref="Refresh"/> takes the colours in use.
/// </summary>
internal sealed partial class CheckerboardEffect
    : CustomEffect<CheckerboardEffect.Props>
{
    public CheckerboardEffect(IDeviceEffectFactory factory)
        : base(factory)
    {
    }

    /// <summary>
    /// Reads the checkerboard colours in use (they follow the canvas settings) and sets them, in
    /// the output colour space, on the effect; call it after changing the output colour space.
    /// </summary>
    public void Refresh()
    {
        (SrgbColor color1, SrgbColor color2) = CheckerboardUtil.GetColors();
        bool isLinear = this.Properties.OutputColorSpace.GetValue() == DeviceColorSpace.ScRgb;
        this.Properties.Color1.SetValue(ToOutputColor(color1, isLinear));
        this.Properties.Color2.SetValue(ToOutputColor(color2, isLinear));
    }

    private static Vector4Float ToOutputColor(SrgbColor color, bool isLinear)
    {
        ColorPrgba128Float prgba = isLinear ? (ColorPrgba128Float)color.ToLinear() : (ColorPrgba128Float)color;
        return (Vector4Float)prgba;
    }

    public sealed class Props
        : CustomEffectProperties
    {
        protected override CustomEffectImpl CreateImpl()
        {
            return new Impl();
        }

        public EffectPropertyAccessor<CheckerboardTileSize> TileSize => CreateEnumPropertyAccessor<CheckerboardTileSize>(0);

        public EffectPropertyAccessor<DeviceColorSpace> OutputColorSpace => CreateEnumPropertyAccessor<DeviceColorSpace>(1);

        /// <summary>
        /// The two colours, premultiplied and in the output colour space (set by Refresh).
        /// </summary>
        public EffectPropertyAccessor<Vector4Float> Color1 => CreateVector4FloatPropertyAccessor(2);

        public EffectPropertyAccessor<Vector4Float> Color2 => CreateVector4FloatPropertyAccessor(3);
    }

    private sealed class Impl
        : CustomEffectImpl<Props>
    {
        private PixelShaderTransform<CheckerboardShader>? checkerboardTransform;

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.checkerboardTransform, disposing);
            base.Dispose(disposing);
        }

        protected override void OnInitialize()
        {
            this.Properties.TileSize.SetValue(CheckerboardTileSize.Medium);
            this.Properties.OutputColorSpace.SetValue(DeviceColorSpace.Srgb);

            this.checkerboardTransform = new PixelShaderTransform<CheckerboardShader>(this.EffectContext);
            this.TransformGraph.SetSingleTransformNode(this.checkerboardTransform);

            base.OnInitialize();
        }

        protected override void OnPrepareForRender(ChangeType changeType)
        {
            // A square is half the repeating bitmap: 16, 32 or 64 pixels.
            int multiplier = CheckerboardUtil.GetCheckerboardSizeMultiplier(this.Properties.TileSize.GetValue());
            float squareSize = CheckerboardUtil.GetBitmapLength(multiplier) / 2;

            this.checkerboardTransform!.SetConstants(new CheckerboardShader(
                squareSize,
                Unsafe.BitCast<Vector4Float, Float4>(this.Properties.Color1.GetValue()),
                Unsafe.BitCast<Vector4Float, Float4>(this.Properties.Color2.GetValue())));

            base.OnPrepareForRender(changeType);
        }
    }

    // the square that holds a pixel (its scene position) has the first colour when its column
    // and row add up to an even number, else the second
    [D2DInputCount(0)]
    [D2DRequiresScenePosition]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct CheckerboardShader
        : IPixelShader<CheckerboardShader>
    {
        private readonly float squareSize;
        private readonly Float4 color1;
        private readonly Float4 color2;

        static IPixelShaderTransformImpl IPixelShader<CheckerboardShader>.CreateTransform(in CheckerboardShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public Float4 Execute()
        {
            Float2 scenePos = D2D.GetScenePosition().XY;
            Float2 square = Hlsl.Floor(scenePos / this.squareSize);

            // 0 for an even sum, 0.5 for an odd one (also for negative squares).
            float parity = Hlsl.Frac((square.X + square.Y) * 0.5f);
            return parity == 0 ? this.color1 : this.color2;
        }
    }
}
