using System;

namespace PaintDotNet.Direct2D1;

// Members as forwarded by IGeometryRealizationProxy.cs.
public interface IGeometryRealization
    : IFactoryProperty, IInternalImpl, IDirect2DResource
{
}
