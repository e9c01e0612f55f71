/*
 * Gets the parent of a DXGI object, either as a managed object reference or as a raw COM pointer.
 * The two managed overloads both start from IDxgiObject.GetParent and differ in how they treat a
 * parent that is not already a T. The pointer overload reaches the native IDXGIObject through
 * QueryInterface instead, and hands back its HRESULT without throwing.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using DirectX = TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Dxgi
{
    internal static class DxgiObjectExtensions
    {
        public static unsafe T GetParent<T>(
            this IDxgiObject dxgiObject)
            where T : class, IObjectRef
        {
            IObjectRef parent = dxgiObject.GetParent();
            // Conversion to T is left entirely to CastOrTransferRef; unlike TryGetParent, nothing
            // here turns a mismatch into null.
            return parent.CastOrTransferRef<T>();
        }

        public static unsafe T? TryGetParent<T>(
            this IDxgiObject dxgiObject)
            where T : class, IObjectRef
        {
            IObjectRef parent = dxgiObject.GetParent();

            // A parent that already implements T is returned as-is and not disposed, so the caller
            // receives that reference.
            if (parent is T t)
            {
                return t;
            }

            // Otherwise a new T reference is attempted, and the original parent is disposed
            // whether or not that attempt gave null.
            T? newT = parent.TryCreateRef<T>();
            parent.Dispose();

            return newT;
        }

        public static unsafe HRESULT GetParent<T>(
            this IDxgiObject dxgiObject,
            T** ppParent)
            where T : unmanaged, IUnknown.Interface
        {
            using ByRefHandle<IComObjectRef> pParentObjectRef = dxgiObject.CastOrCreateRefUnsafe<IComObjectRef>();

            ComPtr<DirectX.IDXGIObject> spParentDxgiObject = default;
            try
            {
                // On success spParentDxgiObject holds an added reference that the finally block
                // releases. On failure the HRESULT is returned at once and ppParent is not written
                // here.
                HRESULT hr = pParentObjectRef.Ref.QueryInterface(&spParentDxgiObject);

                if (hr.FAILED)
                {
                    return hr;
                }

                // DXGI writes the parent, queried for T's IID, into ppParent, and the caller owns
                // that reference. The HRESULT is returned as-is, never thrown.
                hr = spParentDxgiObject.Get()->GetParent(
                    __uuidof<T>(),
                    (void**)ppParent);

                return hr;
            }
            finally
            {
                spParentDxgiObject.Dispose();
            }
        }
    }
}
