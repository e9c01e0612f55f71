/*
 * The flip effects pass back buffers to the compositor; with the discard effects, buffer contents
 * may be lost after a present, while the sequential ones keep them.
 */
using static TerraFX.Interop.DirectX.DXGI_SWAP_EFFECT;

namespace PaintDotNet.Dxgi;

internal enum DxgiSwapEffect
{
    Discard = DXGI_SWAP_EFFECT_DISCARD,
    Sequential = DXGI_SWAP_EFFECT_SEQUENTIAL,
    FlipSequential = DXGI_SWAP_EFFECT_FLIP_SEQUENTIAL,
    FlipDiscard = DXGI_SWAP_EFFECT_FLIP_DISCARD
};
