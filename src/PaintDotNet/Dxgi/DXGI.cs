/*
 * Creates a DXGI factory through CreateDXGIFactory2, from a raw-pointer form up to one that wraps
 * the result as an IDxgiFactory7 reference and throws on failure. Each overload builds on the one
 * before it, and the flag-typed overload may retry once with changed flags.
 */
using PaintDotNet.ComponentModel.Internal;
using PaintDotNet.Diagnostics;
using PaintDotNet.Dxgi.Proxies;
using PaintDotNet.Interop;
using PaintDotNet.Utility;
using System.Runtime.InteropServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Dxgi;

internal static partial class DXGI
{
    internal static unsafe HRESULT CreateFactory7(uint Flags, IDXGIFactory7** ppFactory7)
    {
        return DirectX.CreateDXGIFactory2(Flags, __uuidof<IDXGIFactory7>(), (void**)ppFactory7);
    }

    internal static unsafe HRESULT CreateFactory7(DxgiCreateFactoryFlags flags, IDXGIFactory7** ppFactory)
    {
        using var ss = Systrace.BeginEvent("DXGI::CreateFactory7");

        HRESULT hr = CreateFactory7((uint)flags, ppFactory);

        // Only a rejected-call result triggers the retry, which clears just the Debug flag; any
        // other failure code is returned unchanged.
        if (hr == DXGI_ERROR_INVALID_CALL)
        {
            hr = CreateFactory7((uint)flags & ~(uint)DxgiCreateFactoryFlags.Debug, ppFactory);
        }

        return hr;
    }

    internal static unsafe IDxgiFactory7 CreateFactory7(DxgiCreateFactoryFlags flags = DxgiCreateFactoryFlags.None)
    {
        using ComPtr<IDXGIFactory7> spFactory = default;
        CreateFactory7(flags, spFactory.GetAddressOf()).ThrowOnError();
        return ComObjectRef.CreateRef<IDxgiFactory7>(spFactory).NotNull();
    }

    /// <summary>
    /// Loads dxgi.dll from the System32 folder only, when the class is first initialized.
    /// </summary>
    private static readonly nint hDxgiDLL = NativeLibrary.Load("dxgi.dll", typeof(DXGI).Assembly, DllImportSearchPath.System32);
}
