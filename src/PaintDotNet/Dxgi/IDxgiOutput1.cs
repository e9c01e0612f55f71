using System;

namespace PaintDotNet.Dxgi;

// Members as forwarded by IDxgiOutput1Proxy.cs.
public interface IDxgiOutput1
    : IDxgiOutput, IDxgiObject, IInternalImpl
{
}
