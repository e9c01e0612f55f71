/*
 * Transform contract for a two-operand HLSL effect in which each operand comes from an input or
 * from a constant value.
 */
using PaintDotNet.Direct2D1.Interop;
using PaintDotNet.Rendering;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Direct2D1.Effects
{
    internal interface IHlslBinaryTransform
        : IConcreteTransform
    {
        HlslEffectParameter Parameter1 { get; }
        HlslEffectParameter Parameter2 { get; }

        /// <summary>
        /// Sets both operands in one call. Each operand has its parameter kind, an input transform
        /// with an optional index, and a Vector4Float value.
        /// </summary>
        void SetParameters(
            ITransformGraph transformGraph,
            HlslEffectParameter parameter1,
            ITransformNode input1Transform,
            int? input1Index,
            Vector4Float value1,
            HlslEffectParameter parameter2,
            ITransformNode input2Transform,
            int? input2Index,
            Vector4Float value2);
    }
}
