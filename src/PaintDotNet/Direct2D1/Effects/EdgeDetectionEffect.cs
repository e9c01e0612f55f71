/*
 * Typed wrapper over the built-in edge detection device effect. The public constructors route
 * through an internal one that takes a BuiltInEffectCatalog, and the basic constructor uses the
 * default catalog. The Props class maps one image input and five properties to fixed indices on
 * the native effect, so each accessor reads and writes the native value directly.
 */
using System.Diagnostics.CodeAnalysis;
using C = PaintDotNet.Direct2D1.DeviceEffectIDs;
using P = PaintDotNet.Direct2D1.EffectProperties.EdgeDetectionProperty;
using PaintDotNet.Direct2D;

namespace PaintDotNet.Direct2D1.Effects;

public sealed partial class EdgeDetectionEffect : DeviceEffect<EdgeDetectionEffect.Props>
{
    public EdgeDetectionEffect(IDeviceEffectFactory factory)
        : this(factory, BuiltInEffectCatalog.Default)
    {
    }

    public EdgeDetectionEffect(
        IDeviceEffectFactory factory,
        IDeviceImage input,
        float strength = 0.5f,
        float blurRadius = 0.0f,
        EdgeDetectionMode mode = EdgeDetectionMode.Sobel,
        bool overlayEdges = false,
        AlphaMode alphaMode = AlphaMode.Premultiplied)
        : this(factory, input, strength, blurRadius, mode, overlayEdges, alphaMode, BuiltInEffectCatalog.Default)
    {
    }

    /// <summary>
    /// Sets the input and then each property on the native effect. The true flag asks for the
    /// effect to be invalidated, so a render after construction uses the new input.
    /// </summary>
    internal EdgeDetectionEffect(
        IDeviceEffectFactory factory,
        IDeviceImage input,
        float strength,
        float blurRadius,
        EdgeDetectionMode mode,
        bool overlayEdges,
        AlphaMode alphaMode,
        BuiltInEffectCatalog catalog)
        : this(factory, catalog)
    {
        Properties.Input.Set(input, true);
        Properties.Strength.SetValue(in strength);
        Properties.BlurRadius.SetValue(in blurRadius);
        Properties.Mode.SetValue(in mode);
        Properties.OverlayEdges.SetValue(in overlayEdges);
        Properties.AlphaMode.SetValue(in alphaMode);
    }

    /// <summary>
    /// The indices must match the native effect's property order: strength 0, blur radius 1, mode
    /// 2, overlay 3, alpha mode 4. Inputs are numbered separately, so input 0 does not clash with
    /// Strength.
    /// </summary>
    public sealed class Props
        : DeviceEffectProperties
    {
        protected override DeviceEffectID ClassID => C.EdgeDetection;

        public EffectInputAccessor Input => CreateInputAccessor(0);

        public EffectPropertyAccessor<float> Strength => CreateFloatPropertyAccessor(0);

        public EffectPropertyAccessor<float> BlurRadius => CreateFloatPropertyAccessor(1);

        public EffectPropertyAccessor<EdgeDetectionMode> Mode => CreateEnumPropertyAccessor<EdgeDetectionMode>(2);

        public EffectPropertyAccessor<bool> OverlayEdges => CreateBooleanPropertyAccessor(3);

        public EffectPropertyAccessor<AlphaMode> AlphaMode => CreateEnumPropertyAccessor<AlphaMode>(4);
    }
}
