/*
 * Provides the single float converter, tagged PropertyType.Float, with all value handling
 * inherited from BlitValuePropertyConverter.
 */
using System.Numerics;
using System.Runtime.CompilerServices;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed class FloatPropertyConverter
    : BlitValuePropertyConverter<float>
{
    private static readonly FloatPropertyConverter instance = new();
    public static FloatPropertyConverter Instance => instance;

    /// <summary>
    /// Being private, this constructor makes the static instance the only object of this type.
    /// </summary>
    private FloatPropertyConverter()
        : base(PropertyType.Float)
    {
    }
}
