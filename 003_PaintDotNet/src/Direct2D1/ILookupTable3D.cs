using System;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Wraps a 3D lookup table, which exposes only its factory beyond the common internal member.
/// </summary>
public interface ILookupTable3D
    : IFactoryProperty, IInternalImpl
{
}
