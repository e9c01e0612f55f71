/*
 * Four get-only values with no constructor or setters, so nothing in this struct assigns them.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Dxgi;

internal struct DxgiQueryVideoMemoryInfo
{
    public ulong Budget { get; }

    public ulong CurrentUsage { get; }

    public ulong AvailableForReservation { get; }

    public ulong CurrentReservation { get; }
}
