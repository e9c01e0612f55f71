namespace PaintDotNet.Rendering;

/// <summary>
/// The element arithmetic of the double matrices: .NET's generic math on <see cref="double"/>
/// (<see cref="System.Numerics.IFloatingPointIeee754{TSelf}"/>), which the matrix math computes
/// with directly, so this holds no state.
/// </summary>
internal readonly struct GenericDoubleMath
{
}
