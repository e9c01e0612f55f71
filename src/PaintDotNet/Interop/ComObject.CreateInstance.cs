using TerraFX.Interop.Windows;

namespace PaintDotNet.Interop;

internal static partial class ComObject
{
    /// <summary>
    /// Allocates a native COM object of type <typeparamref name="TImpl"/>, constructs and
    /// initializes it with <paramref name="args"/>, and queries it for <paramref name="riid"/>.
    /// The object starts with a count of zero, so the query gives the caller the only reference;
    /// when the query or the initialization fails the object is released and freed.
    /// </summary>
    public static unsafe HRESULT CreateInstance<TImpl, TArgs>(TArgs args, Guid* riid, void** ppvObject)
        where TImpl : unmanaged, IUnknown.Interface, IComObjectImpl<TArgs>
    {
        if (riid is null || ppvObject is null)
        {
            return E.E_POINTER;
        }

        *ppvObject = null;

        TImpl* pImpl = TryAllocComObject<TImpl>().Detach();
        if (pImpl is null)
        {
            return E_OUTOFMEMORY;
        }

        HRESULT hr = pImpl->Construct();
        if (hr.FAILED)
        {
            FreeComObject(ref *pImpl);
            return hr;
        }

        // From here the object frees itself on its final Release, so a failure is undone by one
        // AddRef/Release pair around the remaining steps.
        pImpl->AddRef();
        try
        {
            hr = pImpl->Initialize(args);
            if (hr.SUCCEEDED)
            {
                hr = pImpl->QueryInterface(riid, ppvObject);
            }
        }
        finally
        {
            pImpl->Release();
        }

        return hr;
    }
}
