/*
 * String cache keyed by adapter and key; the value from TryGetValue is non-null whenever the
 * method returns true.
 */
using PaintDotNet.Dxgi;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Gpu
{
    internal interface IGpuInfoCacheService
    {
        bool TryGetValue(IDxgiAdapter adapter, string key, [NotNullWhen(true)] out string? value);
        void SetValue(IDxgiAdapter adapter, string key, string value);
    }
}
