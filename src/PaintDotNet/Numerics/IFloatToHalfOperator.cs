using System;

namespace PaintDotNet.Numerics
{
    /// <summary>
    /// Converts 32-bit floats to 16-bit halves, element by element. <see cref="FloatToHalfOperator"/>
    /// holds the instance in use: a native one when registered, else a managed one.
    /// </summary>
    internal interface IFloatToHalfOperator
    {
        void Invoke(RegionPtr<Half> output, RegionPtr<float> input);

        void Invoke(ExtentPtr<Half> output, ExtentPtr<float> input);

        void Invoke(Span<Half> output, ReadOnlySpan<float> input);
    }

    /// <summary>
    /// Converts 16-bit halves to 32-bit floats, element by element; see
    /// <see cref="HalfToFloatOperator"/>.
    /// </summary>
    internal interface IHalfToFloatOperator
    {
        void Invoke(RegionPtr<float> output, RegionPtr<Half> input);

        void Invoke(ExtentPtr<float> output, ExtentPtr<Half> input);

        void Invoke(Span<float> output, ReadOnlySpan<Half> input);
    }
}
