/*
 * Adds helpers to any IDxgiAdapter: getting its parent factory as IDXGIFactory7, checking
 * interface support by managed type, lazily enumerating outputs, and deciding whether the adapter
 * is a software renderer. The software check uses the adapter's flags and its vendor and device
 * IDs.
 */
using System;
using System.Collections.Generic;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Dxgi
{
    internal unsafe static class DxgiAdapterExtensions
    {
        public static IDxgiFactory7 GetFactory(this IDxgiAdapter adapter)
        {
            return adapter.GetParent<IDxgiFactory7>();
        }

        public static HRESULT GetFactory(this IDxgiAdapter adapter, IDXGIFactory7** ppFactory)
        {
            return adapter.GetParent<IDXGIFactory7>(ppFactory);
        }

        public static long? CheckInterfaceSupport<T>(this IDxgiAdapter adapter)
            where T : class, IObjectRef
        {
            // When typeof(T) has no native interface ID, null is returned without asking the
            // adapter.
            if (NativeInterfaceUtil.TryGetNativeInterfaceID(typeof(T)) is Guid nativeGuid)
            {
                return adapter.CheckInterfaceSupport(in nativeGuid);
            }
            else
            {
                return null;
            }
        }

        public static IEnumerable<IDxgiOutput> EnumerateOutputs(this IDxgiAdapter adapter)
        {
            // Lazy: each output is fetched only when the enumerator advances, and every new
            // enumeration starts again at index 0.
            for (int outputIndex = 0; ; ++outputIndex)
            {
                // The first index for which GetOutput gives no output ends the sequence, so any
                // later indices are never tried.
                if (adapter.GetOutput(outputIndex) is not IDxgiOutput output)
                {
                    yield break;
                }

                yield return output;
            }
        }

        public static bool IsSoftwareAdapter(this IDxgiAdapter dxgiAdapter)
        {
            // The IDxgiAdapter1 reference is disposed when the method returns, after the
            // description has been read.
            using var adapter1 = dxgiAdapter.CastOrCreateRef<IDxgiAdapter1>();
            DxgiAdapterDescription1 description = adapter1.Ref.Description;

            if (description.Flags.HasFlag(DxgiAdapterFlags.Software))
            {
                return true;
            }

            // Reached only without the Software flag; for example vendor 0x1414 with device 0x0001
            // falls through the switch and returns false.
            switch (description.VendorID)
            {
                // NULL adapter
                case 0x0000:
                    return true;
                // Microsoft Corporation
                case 0x1414:
                    // Basic Render Driver Adapter (also known as "Microsoft Basic Render Driver")
                    if (description.DeviceID == 0x008C)
                    {
                        return true;
                    }

                    break;
            }

            return false;
        }
    }
}
