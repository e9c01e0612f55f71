/*
 * Gradient stop collections: the base exposes gamma, extend mode and the stops, and version 1 adds
 * the interpolation color spaces, buffer precision and color interpolation mode.
 */
#nullable enable

using PaintDotNet.Interop;
using System.Collections.Generic;

namespace PaintDotNet.Direct2D1
{
    [NativeInterfaceID("2cd906a7-12e2-11dc-9fed-001143a055f9")]
    [PreferDerivedInterface(typeof(IGradientStopCollection1))]
    public interface IGradientStopCollection
        : IResource
    {
        Gamma ColorInterpolationGamma { get; }
        ExtendMode ExtendMode { get; }
        IReadOnlyList<GradientStopFloat> GradientStops { get; }
    }

    [NativeInterfaceID("ae1572f4-5dd0-4777-998b-9279472ae63b")]
    public interface IGradientStopCollection1
        : IGradientStopCollection
    {
        /// <summary>
        /// Pre and post spaces are the color spaces before and after interpolation.
        /// </summary>
        ColorSpace PreInterpolationSpace { get; }
        ColorSpace PostInterpolationSpace { get; }
        BufferPrecision BufferPrecision { get; }
        ColorInterpolationMode ColorInterpolationMode { get; }
        /// <summary>
        /// Re-declared with new, so callers holding the version-1 interface reach this member.
        /// </summary>
        new IReadOnlyList<GradientStopFloat> GradientStops { get; }
    }
}
