/*
 * Adds adapter enumeration by index, ordered by the requested GPU preference, to the factory.
 */
using System;

namespace PaintDotNet.Dxgi;

// Members as forwarded by IDxgiFactory6Proxy.cs.
internal interface IDxgiFactory6
    : IDxgiFactory5, IDxgiFactory4, IDxgiFactory2, IDxgiFactory1, IDxgiFactory, IDxgiObject, IInternalImpl
{
    IDxgiAdapter GetAdapterByGpuPreference(int index, DxgiGpuPreference gpuPreference);
}
