using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Versioning;
using System;

namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// An effect that is run for what it measures rather than for its pixels: it is drawn into a
/// throwaway target (see DeviceContextExtensions.RunAnalysisEffect) and hands its results out
/// through its properties. Its members are those of an effect, which IAnalysisEffectProxy
/// forwards.
/// </summary>
public interface IAnalysisEffect
    : IDeviceEffect
{
}
