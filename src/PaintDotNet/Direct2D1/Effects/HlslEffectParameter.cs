namespace PaintDotNet.Direct2D1.Effects
{
    // D2D1_HLSL_PARAMETER
    public enum HlslEffectParameter
    {
        /// <summary>
        /// Selects whether an operand comes from an image input or a constant value.
        /// </summary>
        Input = 0,
        Value = 1,

        // Older names of the same two values, still used by some callers.
        Source = Input,
        Custom = Value,
        Parameter0 = Input,
        Parameter1 = Value
    }
}
