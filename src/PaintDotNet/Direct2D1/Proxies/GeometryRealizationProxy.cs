/*
 * Forwards a geometry realization's factory to the wrapped object, exposing it as
 * IDirect2DFactory1 publicly and as IDirect2DFactory through IFactoryProperty.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct2D1.Proxies;

public class GeometryRealizationProxy
    : ObjectRefProxy<IGeometryRealization>,
        IGeometryRealization
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public GeometryRealizationProxy(
        IGeometryRealization objectRef, 
        ObjectRefProxyOptions proxyOptions
    ) : base(objectRef, proxyOptions)
    {
    }

    /// <summary>
    /// Casts the wrapped factory down. If it is not an IDirect2DFactory1, reading this property
    /// throws InvalidCastException.
    /// </summary>
    public IDirect2DFactory1 Factory => (IDirect2DFactory1)InnerRef.Factory;

    /// <summary>
    /// Returns the factory without the cast, so this path cannot fail on the cast.
    /// </summary>
    IDirect2DFactory IFactoryProperty.Factory => InnerRef.Factory;
}
