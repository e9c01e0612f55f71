namespace PaintDotNet.Dxgi;

/// <summary>
/// The swap chain wrapper that tracks, per buffer, the region still to be repainted, and counts
/// presents; its members are those of <see cref="IPdnDxgiSwapChain"/>, the name its proxy uses.
/// </summary>
internal interface IWelsatroDxgiSwapChain
    : IPdnDxgiSwapChain
{
}
