namespace PaintDotNet.Imaging
{
    /// <summary>
    /// Provides an extension method for <see cref="IBitmapFrameChainWriter"/>.
    /// </summary>
    public static class BitmapFrameChainWriterExtensions
    {
        /// <summary>
        /// Appends an <see cref="IBitmapFrameEncode">IBitmapFrameEncode</see> to the frame chain.
        /// Use <see cref="IBitmapFrameChainWriter.SupportedChainTypes"/> to determine which <see cref="BitmapChainType">BitmapChainType</see> values are supported by the underlying encoder.
        /// </summary>
        /// <param name="frameChainWriter">This <see cref="IBitmapFrameChainWriter"/>.</param>
        /// <param name="chainType">The <see cref="BitmapChainType">BitmapChainType</see> of the new <see cref="IBitmapFrameChainWriter"/>.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="frameChainWriter"/> is <see langword="null"/>.</exception>
        /// <exception cref="System.ArgumentException"><paramref name="chainType"/> is not a supported <see cref="BitmapChainType">BitmapChainType</see> in this context.</exception>
        /// <exception cref="System.ObjectDisposedException"><paramref name="frameChainWriter"/> is has been disposed.</exception>
        /// <exception cref="System.InvalidOperationException">All possible frames have been written for this chain.</exception>
        /// <exception cref="ImagingException">An error has occurred.</exception>
        public static IBitmapFrameEncode AppendFrameToChain(this IBitmapFrameChainWriter frameChainWriter, BitmapChainType chainType)
        {
            // Options come from the writer for this chain type and are used only to initialize the
            // frame.
            var result = frameChainWriter.AppendFrameToChain(chainType, out var frameOptions);
            result.Initialize(frameOptions);
            // Disposed after Initialize, because the frame no longer needs the options bag.
            frameOptions.Dispose();

            return result;
        }
    }
}
