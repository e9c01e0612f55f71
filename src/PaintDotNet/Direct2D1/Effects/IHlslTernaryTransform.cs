/*
 * Transform contract for a three-operand HLSL effect; it follows the binary form with a third
 * parameter kind, input and value.
 */
using PaintDotNet.Direct2D1.Interop;
using PaintDotNet.Rendering;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Direct2D1.Effects
{
    internal interface IHlslTernaryTransform
        : IConcreteTransform
    {
        /// <summary>
        /// The operand kinds, Input or Value, one for each argument position.
        /// </summary>
        HlslEffectParameter Parameter1 { get; }
        HlslEffectParameter Parameter2 { get; }
        HlslEffectParameter Parameter3 { get; }

        /// <summary>
        /// All three operands are passed in one call; each input index is nullable, so an operand
        /// need not name an input.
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
            Vector4Float value2,
            HlslEffectParameter parameter3,
            ITransformNode input3Transform,
            int? input3Index,
            Vector4Float value3);
    }
}
