using System.ComponentModel;
using System;

namespace PaintDotNet.Dxgi;

// Members as forwarded by IDxgiOutputProxy.cs.
public interface IDxgiOutput
    : IDxgiObject, IInternalImpl
{
    internal global::PaintDotNet.Dxgi.DxgiOutputDescription Description { get; }
}
