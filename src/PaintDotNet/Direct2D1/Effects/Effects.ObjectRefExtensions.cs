/*
 * Adds a typed CreateRef for IAnalysisEffect that requests a reference of that interface type and
 * casts the result to it.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Effects;

public static partial class EffectsObjectRefExtensions
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IAnalysisEffect CreateRef(this IAnalysisEffect objectRef)
    {
        return (IAnalysisEffect)objectRef.CreateRef(typeof(IAnalysisEffect));
    }
}
