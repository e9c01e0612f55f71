/*
 * Typed CreateRef overloads for the histogram and passthrough-analysis data interfaces, each
 * passing its interface type to the general ObjectRefExtensions.CreateRef and casting the result
 * back to that interface.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct2D1.Effects;

public static partial class EffectsObjectRefExtensions
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IHistogramData? CreateRef(this IHistogramData? objectRef) => (IHistogramData?)ObjectRefExtensions.CreateRef(objectRef, typeof(IHistogramData));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IPassthroughAnalysisData? CreateRef(this IPassthroughAnalysisData? objectRef) => (IPassthroughAnalysisData?)ObjectRefExtensions.CreateRef(objectRef, typeof(IPassthroughAnalysisData));
}
