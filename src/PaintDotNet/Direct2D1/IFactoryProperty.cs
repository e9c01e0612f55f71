using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// An object created by, and tied to, a Direct2D factory.
/// </summary>
public interface IFactoryProperty
{
    /// <summary>
    /// The factory that created this object.
    /// </summary>
    IDirect2DFactory Factory { get; }

    /// <summary>
    /// Hands back the native factory with an added reference, which the caller releases, and tells
    /// whether it could be had. By default it queries the COM object behind <see cref="Factory"/>
    /// for its native <c>ID2D1Factory7</c> (E_NOINTERFACE when the factory wraps none); an object
    /// that holds the native factory itself answers directly.
    /// </summary>
    unsafe HRESULT GetFactory(ID2D1Factory7** ppFactory7)
    {
        if (ppFactory7 is null)
        {
            return E.E_POINTER;
        }

        *ppFactory7 = null;
        using RefHandle<IComObjectRef> comObject = this.Factory.TryCastOrCreateRefUnsafe<IComObjectRef>();
        return comObject.HasRef
            ? comObject.Ref.QueryInterface(__uuidof<ID2D1Factory7>(), (void**)ppFactory7)
            : E.E_NOINTERFACE;
    }
}

public static class FactoryPropertyExtensions
{
    /// <summary>
    /// Calls <see cref="IFactoryProperty.GetFactory"/> on a class that leaves it to the interface's
    /// default.
    /// </summary>
    public static unsafe HRESULT GetFactory(this IFactoryProperty factoryProperty, ID2D1Factory7** ppFactory7)
    {
        return factoryProperty.GetFactory(ppFactory7);
    }
}
