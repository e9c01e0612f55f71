/*
 * Gets the rendering DXGI adapter from an adapter service as an IDxgiAdapter4. A try form returns
 * false when the adapter does not offer that interface, and a throwing form is built on top of it.
 */
using System.Diagnostics.CodeAnalysis;
using PaintDotNet.ComponentModel;
using PaintDotNet.Dxgi;
using PaintDotNet.Interop;

namespace PaintDotNet.AppModel
{
    internal static class DxgiAdapterServiceExtensions
    {
        public static bool TryGetRenderingIDxgiAdapter4(
            this IDxgiAdapterService2 service,
            [NotNullWhen(true)] out IDxgiAdapter4? dxgiAdapter)
        {
            // The safe object is disposed when the method returns; only the interface reference
            // made from it goes to the caller.
            using var safeObject = service.GetRenderingAdapter();
            dxgiAdapter = safeObject.TryCreateObjectRef<IDxgiAdapter4>();
            return dxgiAdapter is not null;
        }

        public static IDxgiAdapter4 GetRenderingIDxgiAdapter4(this IDxgiAdapterService2 service)
        {
            if (!TryGetRenderingIDxgiAdapter4(service, out IDxgiAdapter4? dxgiAdapter))
            {
                // Reached when the rendering adapter has no IDxgiAdapter4 interface.
                throw new InterfaceNotSupportedException();
            }

            return dxgiAdapter;
        }
    }
}
