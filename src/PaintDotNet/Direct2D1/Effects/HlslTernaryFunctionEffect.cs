/*
 * Provides the public constructors. The factory-only one leaves Impl's defaults in place, and
 * eight more cover every mix of image input or constant vector for the three arguments. Each of
 * those eight sets the function and then, per argument, sets its parameter kind to Input or Value
 * and fills only the matching input or value. The side that is not filled keeps its current
 * content. A caller can still change any property afterwards through Properties.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects;

public sealed partial class HlslTernaryFunctionEffect
    : CustomEffect<HlslTernaryFunctionEffect.Props>
{
    /// <summary>
    /// Properties keep the values Impl.OnInitialize gives them: Clamp, all parameter kinds Input,
    /// all values zero, and no inputs assigned here.
    /// </summary>
    public HlslTernaryFunctionEffect(IDeviceEffectFactory factory)
        : base(factory)
    {
    }

    /// <summary>
    /// All three arguments come from images, so Value1 to Value3 are left untouched.
    /// </summary>
    public HlslTernaryFunctionEffect(
        IDeviceEffectFactory factory,
        HlslTernaryFunction function,
        IDeviceImage input1,
        IDeviceImage input2,
        IDeviceImage input3)
        : this(factory)
    {
        // Every parameter kind is written explicitly rather than relying on the Input default, so
        // each overload fully describes its configuration.
        Properties.Function.SetValue(function);
        Properties.Parameter1.SetValue(HlslEffectParameter.Input);
        Properties.Input1.Set(input1);
        Properties.Parameter2.SetValue(HlslEffectParameter.Input);
        Properties.Input2.Set(input2);
        Properties.Parameter3.SetValue(HlslEffectParameter.Input);
        Properties.Input3.Set(input3);
    }

    /// <summary>
    /// Arguments 1 and 2 are images and argument 3 is the constant value3; Input3 is left
    /// unassigned.
    /// </summary>
    public HlslTernaryFunctionEffect(
        IDeviceEffectFactory factory,
        HlslTernaryFunction function,
        IDeviceImage input1,
        IDeviceImage input2,
        Vector4Float value3)
        : this(factory)
    {
        Properties.Function.SetValue(function);
        Properties.Parameter1.SetValue(HlslEffectParameter.Input);
        Properties.Input1.Set(input1);
        Properties.Parameter2.SetValue(HlslEffectParameter.Input);
        Properties.Input2.Set(input2);
        Properties.Parameter3.SetValue(HlslEffectParameter.Value);
        Properties.Value3.SetValue(value3);
    }

    /// <summary>
    /// Argument 2 is the constant value2, between two image arguments; Input2 is left unassigned.
    /// </summary>
    public HlslTernaryFunctionEffect(
        IDeviceEffectFactory factory,
        HlslTernaryFunction function,
        IDeviceImage input1,
        Vector4Float value2,
        IDeviceImage input3)
        : this(factory)
    {
        Properties.Function.SetValue(function);
        Properties.Parameter1.SetValue(HlslEffectParameter.Input);
        Properties.Input1.Set(input1);
        Properties.Parameter2.SetValue(HlslEffectParameter.Value);
        Properties.Value2.SetValue(value2);
        Properties.Parameter3.SetValue(HlslEffectParameter.Input);
        Properties.Input3.Set(input3);
    }

    /// <summary>
    /// Only argument 1 is an image; arguments 2 and 3 are constants, and Input2 and Input3 stay
    /// unassigned.
    /// </summary>
    public HlslTernaryFunctionEffect(
        IDeviceEffectFactory factory,
        HlslTernaryFunction function,
        IDeviceImage input1,
        Vector4Float value2,
        Vector4Float value3)
        : this(factory)
    {
        Properties.Function.SetValue(function);
        Properties.Parameter1.SetValue(HlslEffectParameter.Input);
        Properties.Input1.Set(input1);
        Properties.Parameter2.SetValue(HlslEffectParameter.Value);
        Properties.Value2.SetValue(value2);
        Properties.Parameter3.SetValue(HlslEffectParameter.Value);
        Properties.Value3.SetValue(value3);
    }

    /// <summary>
    /// Argument 1 is the constant value1 and arguments 2 and 3 are images; Input1 is left
    /// unassigned.
    /// </summary>
    public HlslTernaryFunctionEffect(
        IDeviceEffectFactory factory,
        HlslTernaryFunction function,
        Vector4Float value1,
        IDeviceImage input2,
        IDeviceImage input3)
        : this(factory)
    {
        Properties.Function.SetValue(function);
        Properties.Parameter1.SetValue(HlslEffectParameter.Value);
        Properties.Value1.SetValue(value1);
        Properties.Parameter2.SetValue(HlslEffectParameter.Input);
        Properties.Input2.Set(input2);
        Properties.Parameter3.SetValue(HlslEffectParameter.Input);
        Properties.Input3.Set(input3);
    }

    /// <summary>
    /// Only argument 2 is an image, with constants on both sides.
    /// </summary>
    public HlslTernaryFunctionEffect(
        IDeviceEffectFactory factory,
        HlslTernaryFunction function,
        Vector4Float value1,
        IDeviceImage input2,
        Vector4Float value3)
        : this(factory)
    {
        Properties.Function.SetValue(function);
        Properties.Parameter1.SetValue(HlslEffectParameter.Value);
        Properties.Value1.SetValue(value1);
        Properties.Parameter2.SetValue(HlslEffectParameter.Input);
        Properties.Input2.Set(input2);
        Properties.Parameter3.SetValue(HlslEffectParameter.Value);
        Properties.Value3.SetValue(value3);
    }

    /// <summary>
    /// Only argument 3 is an image; arguments 1 and 2 are constants.
    /// </summary>
    public HlslTernaryFunctionEffect(
        IDeviceEffectFactory factory,
        HlslTernaryFunction function,
        Vector4Float value1,
        Vector4Float value2,
        IDeviceImage input3)
        : this(factory)
    {
        Properties.Function.SetValue(function);
        Properties.Parameter1.SetValue(HlslEffectParameter.Value);
        Properties.Value1.SetValue(value1);
        Properties.Parameter2.SetValue(HlslEffectParameter.Value);
        Properties.Value2.SetValue(value2);
        Properties.Parameter3.SetValue(HlslEffectParameter.Input);
        Properties.Input3.Set(input3);
    }

    /// <summary>
    /// All three arguments are constants, so no input is assigned and the effect has no image
    /// source of its own.
    /// </summary>
    public HlslTernaryFunctionEffect(
        IDeviceEffectFactory factory,
        HlslTernaryFunction function,
        Vector4Float value1,
        Vector4Float value2,
        Vector4Float value3)
        : this(factory)
    {
        Properties.Function.SetValue(function);
        Properties.Parameter1.SetValue(HlslEffectParameter.Value);
        Properties.Value1.SetValue(value1);
        Properties.Parameter2.SetValue(HlslEffectParameter.Value);
        Properties.Value2.SetValue(value2);
        Properties.Parameter3.SetValue(HlslEffectParameter.Value);
        Properties.Value3.SetValue(value3);
    }
}
