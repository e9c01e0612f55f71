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

        // Other names of the same three kinds (the swap effect the flip kinds use): with the
        // compositor on, flip-sequential to it; without, flip-discard to the window; else blt.
        Bitblt = LegacyBlt,
        FlipDiscard = Flip,
        FlipSequential = CompositionFlip,
    }
}
