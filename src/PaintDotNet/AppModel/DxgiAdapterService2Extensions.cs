/*
 * Gets the service's rendering adapter as IDxgiAdapter4, with a Try form that reports failure and
 * a form that throws.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Dxgi;
using PaintDotNet.Interop;
using System.Diagnostics.CodeAnalysis;

#nullable enable

namespace PaintDotNet.AppModel;

internal static class DxgiAdapterService2Extensions
{
    public static bool TryGetRenderingIDxgiAdapter4(
        this IDxgiAdapterService2 service,
        [NotNullWhen(true)] out IDxgiAdapter4? dxgiAdapter)
    {
        // The adapter object is disposed when the method returns; only the reference from
        // TryCreateObjectRef is handed back.
        using var adapterSco = service.GetRenderingAdapter();
        dxgiAdapter = adapterSco.TryCreateObjectRef<IDxgiAdapter4>();
        // Null means the adapter does not expose IDxgiAdapter4.
        return dxgiAdapter is not null;
    }

    public static IDxgiAdapter4 GetRenderingIDxgiAdapter4(this IDxgiAdapterService2 service)
    {
        if (!TryGetRenderingIDxgiAdapter4(service, out var adapter))
        {
            // Thrown exactly when the Try form returns false.
            throw new InterfaceNotSupportedException();
        }

        return adapter;
    }
}
