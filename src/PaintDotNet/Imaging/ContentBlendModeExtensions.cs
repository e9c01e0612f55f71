/*
 * Extension methods that check whether a ContentBlendMode counts as a composition mode and turn it
 * into a blend operator or a composition op at a given opacity. Both factory methods first call
 * IsCompositionOp and throw an ArgumentException for any value that fails the check.
 */
using PaintDotNet.Rendering;
using System.Diagnostics.CodeAnalysis;
using System.IO;

namespace PaintDotNet.Imaging
{
    internal static class ContentBlendModeExtensions
    {
        public static bool IsCompositionOp(this ContentBlendMode blendMode)
        {
            // Any mode whose numeric value is below this threshold counts as a composition mode;
            // values at or above it are rejected by both factory methods.
            const int value = 16777216;
            return (int)blendMode < value;
        }

        public static ColorBlendOperator CreateColorBlendOperator(
            this ContentBlendMode blendMode,
            float opacity = 1.0f)
        {
            if (!blendMode.IsCompositionOp())
            {
                ExceptionUtil.ThrowArgumentException("Cannot get ColorBlendOperator for ContentBlendMode.Overwrite");
            }

            // The cast keeps the numeric value unchanged, and no lookup table is used.
            var colorBlendMode = (ColorBlendMode)blendMode;
            return colorBlendMode.CreateBlendOperator(opacity);
        }

        public static CompositionOp CreateCompositionOp(this ContentBlendMode blendMode)
        {
            // 255 is the largest byte value, so this overload requests full opacity.
            return blendMode.CreateCompositionOp(255);
        }

        public static CompositionOp CreateCompositionOp(this ContentBlendMode blendMode, byte opacity)
        {
            if (!blendMode.IsCompositionOp())
            {
                ExceptionUtil.ThrowArgumentException("Cannot get CompositionOp for ContentBlendMode.Overwrite");
            }

            // Values that pass the threshold check but are not listed here still throw, as an
            // InvalidEnumArgumentException.
            return blendMode switch
            {
                ContentBlendMode.Normal => CompositionOps.Normal.Create(opacity),
                ContentBlendMode.Multiply => CompositionOps.Multiply.Create(opacity),
                ContentBlendMode.Additive => CompositionOps.Additive.Create(opacity),
                ContentBlendMode.ColorBurn => CompositionOps.ColorBurn.Create(opacity),
                ContentBlendMode.ColorDodge => CompositionOps.ColorDodge.Create(opacity),
                ContentBlendMode.Reflect => CompositionOps.Reflect.Create(opacity),
                ContentBlendMode.Glow => CompositionOps.Glow.Create(opacity),
                ContentBlendMode.Overlay => CompositionOps.Overlay.Create(opacity),
                ContentBlendMode.Difference => CompositionOps.Difference.Create(opacity),
                ContentBlendMode.Negation => CompositionOps.Negation.Create(opacity),
                ContentBlendMode.Lighten => CompositionOps.Lighten.Create(opacity),
                ContentBlendMode.Darken => CompositionOps.Darken.Create(opacity),
                ContentBlendMode.Screen => CompositionOps.Screen.Create(opacity),
                ContentBlendMode.Xor => CompositionOps.Xor.Create(opacity),
                _ => throw ExceptionUtil.InvalidEnumArgumentException(blendMode),
            };
        }
    }
}
