/*
 * Wraps a DXGI adapter COM pointer as a safe handle and finds the index at which a DXGI factory
 * returns that adapter when enumerating by GPU preference. GetEnumAdapterIndex queries the wrapped
 * object for IDXGIAdapter4, then walks indexes from zero, comparing each enumerated adapter with
 * it. It throws DxgiNotFoundException once enumeration runs out.
 */
using PaintDotNet.Interop;
using System;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Dxgi;

#pragma warning disable CA1416 // This call site is reachable on all platforms. 'SafeDxgiAdapter' is unsupported on: 'ios', 'maccatalyst', 'tvos'
#pragma warning disable IDE0079 // Remove unnecessary suppression

public sealed class SafeDxgiAdapter : SafeComObject
{
    internal SafeDxgiAdapter()
    {
    }

    internal SafeDxgiAdapter(IntPtr pExistingObject, bool ownsHandle)
        : base(pExistingObject, ownsHandle)
    {
        SetHandle(pExistingObject);
    }

    internal unsafe SafeDxgiAdapter(void* pExistingObject, bool ownsHandle)
        : this((IntPtr)pExistingObject, ownsHandle)
    {
    }

    public unsafe int GetEnumAdapterIndex(DxgiGpuPreference gpuPreference = DxgiGpuPreference.UnspecifiedGpu)
    {
        using IDxgiFactory7 dxgiFactory = DxgiFactory7.CreateRef();
        using ComPtr<IDXGIAdapter4> spDxgiAdapter = default;
        GetObject<IDXGIAdapter4>(spDxgiAdapter.GetAddressOf()).ThrowOnError();

        using IDxgiAdapter4 adapter = ComObjectRef.CreateRef<IDxgiAdapter4>(spDxgiAdapter.Get()).NotNull("ComObjectRef.CreateRef<IDxgiAdapter4>(spDxgiAdapter)");

        for (int adapterIndex = 0; adapterIndex < int.MaxValue; ++adapterIndex)
        {
            using IDxgiAdapter? tempAdapter = dxgiFactory.GetAdapterByGpuPreference(adapterIndex, gpuPreference);

            // A null adapter means the index is past the last adapter for this preference, so no
            // match exists.
            if (tempAdapter is null)
            {
                // End of iteration
                throw new DxgiNotFoundException();
            }

            // Either the same innermost COM object or an equal adapter LUID counts as a match.
            bool isSameComObject = adapter.InnermostRefEquals(tempAdapter);

            if (isSameComObject || (adapter.Description.AdapterLuid == tempAdapter.Description.AdapterLuid))
            {
                return adapterIndex;
            }
        }

        // It would be really weird to get here.
        throw new DxgiNotFoundException();
    }
}
