using PaintDotNet.ComponentModel;
using System.ComponentModel;
using System.Threading;
using System;

namespace PaintDotNet.Dxgi;

// Members as forwarded by IDxgiObjectProxy.cs.
public interface IDxgiObject
    : IInternalImpl, IObjectRef
{
    IObjectRef GetParent();
}
