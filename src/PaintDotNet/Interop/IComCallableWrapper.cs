using TerraFX.Interop.Windows;

namespace PaintDotNet.Interop;

/// <summary>
/// A native-callable wrapper (a struct in native memory) that exposes the managed object
/// <typeparamref name="T"/> through a native interface. ComObject creates it and then calls
/// Initialize once.
/// </summary>
internal unsafe interface IComCallableWrapper<T>
    where T : class
{
    /// <summary>
    /// Binds the wrapper to its managed object. <paramref name="pUnkOuter"/> is the controlling
    /// IUnknown when aggregated, or null; with <paramref name="disposeObject"/> the wrapper
    /// disposes the object on its final release.
    /// </summary>
    HRESULT Initialize(IUnknown* pUnkOuter, T @object, bool disposeObject);
}

/// <summary>
/// A native COM object implemented by a struct: ComObject allocates it, calls Construct to set
/// up its vtable and count, then Initialize with the arguments of its creation.
/// </summary>
internal interface IComObjectImpl<TArgs>
{
    HRESULT Construct();

    HRESULT Initialize(TArgs args);
}

/// <summary>
/// A <see cref="IComCallableWrapper{T}"/> whose native methods return no HRESULT: it keeps the
/// exception of a failed call (see <see cref="IComGetObjectHR{T}"/>) for the next call that can
/// report one.
/// </summary>
internal unsafe interface IComCallableWrapperHR<T>
    : IComCallableWrapper<T>
    where T : class
{
}
