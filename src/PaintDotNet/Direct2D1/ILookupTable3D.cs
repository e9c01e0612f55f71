using PaintDotNet.ComponentModel;
using System;

namespace PaintDotNet.Direct2D1;

// Members as forwarded by Direct2DObjectProxies.cs.
public interface ILookupTable3D
    : IFactoryProperty, IInternalImpl, IObjectRef
{
}
