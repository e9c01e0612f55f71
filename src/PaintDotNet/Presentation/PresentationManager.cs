/*
 * Asks a 3D device, through a presentation factory, whether it supports presentation and whether
 * it supports presentation with independent flip. Before Windows 11 it returns the HRESULT for
 * ERROR_OLD_WIN_VERSION without making any call. Otherwise the query runs in a separate method,
 * and any non-critical exception from it becomes false outputs plus the exception's HResult. Both
 * outputs are false on every failure path.
 */
#nullable enable

using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using PaintDotNet.Runtime;
using System;
using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;
using HRESULT = TerraFX.Interop.Windows.HRESULT;

namespace PaintDotNet.Presentation;

internal static class PresentationManager
{
    public static HRESULT GetPresentationSupport(
        IObjectRef device3D,
        out bool isPresentationSupported,
        out bool isPresentationSupportedWithIndependentFlip)
    {
#pragma warning disable CA1416 // This call site is reachable on all platforms.
        if (!OSInfo.IsWin11OrLater)
#pragma warning restore CA1416 // This call site is reachable on all platforms.
        {
            isPresentationSupported = false;
            isPresentationSupportedWithIndependentFlip = false;
            return HRESULT_FROM_WIN32(Win32Error.ERROR_OLD_WIN_VERSION);
        }

        try
        {
            return GetPresentationSupportImpl(device3D, out isPresentationSupported, out isPresentationSupportedWithIndependentFlip);
        }
        catch (Exception ex)
        {
            // Critical exceptions are rethrown unchanged, and only the others are reported as a
            // failed HRESULT.
            if (ex.IsCriticalException())
            {
                throw;
            }

            Console.WriteLine("Missing non-critical API: CreatePresentationFactory. A stub returning E_NOTIMPL would be fine.");
            isPresentationSupported = false;
            isPresentationSupportedWithIndependentFlip = false;
            return (HRESULT)ex.HResult;
        }
    }

    /// <summary>
    /// The method is kept out of line so that an exception raised while calling it, including one
    /// from resolving its native calls, is thrown inside the caller's try.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static unsafe HRESULT GetPresentationSupportImpl(
        IObjectRef device3D,
        out bool isPresentationSupported,
        out bool isPresentationSupportedWithIndependentFlip)
    {
        using ComPtr<IUnknown> iUnknownPtr = default;
        // The device's IUnknown is the input that CreatePresentationFactory needs, and the ComPtr
        // releases it on return.
        HRESULT hr = device3D.GetIUnknown<IUnknown>(iUnknownPtr.GetAddressOf());
        if (hr.FAILED)
        {
            isPresentationSupported = false;
            isPresentationSupportedWithIndependentFlip = false;
            return hr;
        }

        using ComPtr<IPresentationFactory> factory = default;
        hr = CreatePresentationFactory(iUnknownPtr.Get(), __uuidof<IPresentationFactory>(), (void**)factory.GetAddressOf());
        if (hr.FAILED)
        {
            isPresentationSupported = false;
            isPresentationSupportedWithIndependentFlip = false;
            return hr;
        }

        // At this point hr holds the successful result of creating the factory, and that is what
        // gets returned.
        isPresentationSupported = (bool)factory.Get()->IsPresentationSupported();
        isPresentationSupportedWithIndependentFlip = (bool)factory.Get()->IsPresentationSupportedWithIndependentFlip();
        return hr;
    }
}
