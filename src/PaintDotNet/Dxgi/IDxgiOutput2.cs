/*
 * Adds whether the output supports overlay planes.
 */
using System.ComponentModel;
using System;

namespace PaintDotNet.Dxgi;

public interface IDxgiOutput2
    : IDxgiOutput, IDxgiObject, IInternalImpl, IDxgiOutput1
{
    bool SupportsOverlays { get; }
}
