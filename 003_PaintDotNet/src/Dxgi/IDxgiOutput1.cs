using System;

namespace PaintDotNet.Dxgi;

/// <summary>
/// Adds no members of its own over IDxgiOutput. It forwards the inherited ones.
/// </summary>
public interface IDxgiOutput1
    : IDxgiOutput, IDxgiObject, IInternalImpl
{
}
