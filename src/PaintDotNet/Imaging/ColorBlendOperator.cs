/*
 * A binary color operator that also reports its opacity and can create an operator for a given
 * opacity.
 */
using System.Buffers;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics;
using PaintDotNet.Numerics;
using PaintDotNet.Rendering;
using static PaintDotNet.Imaging.ColorBlendOperators;

namespace PaintDotNet.Imaging;

internal abstract class ColorBlendOperator : BinaryColorOperator
{
    public abstract float Opacity { get; }

    public abstract ColorBlendOperator CreateWithOpacity(float opacity);
}
