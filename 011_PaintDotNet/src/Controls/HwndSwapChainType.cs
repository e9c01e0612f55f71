namespace PaintDotNet.Controls
{
    internal enum HwndSwapChainType
    {
        LegacyBlt,
        Flip,
        /// <summary>
        /// Flip model whose buffers go to the compositor rather than straight to a window handle.
        /// </summary>
        CompositionFlip,
    }
}
