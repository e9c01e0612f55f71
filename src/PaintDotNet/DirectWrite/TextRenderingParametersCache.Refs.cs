namespace PaintDotNet.DirectWrite
{
    internal sealed partial class TextRenderingParametersCache
    {
        /// <summary>
        /// Returns a new reference to the shared cached object for these values; the caller owns
        /// that reference and disposes it (GetNoAddRef hands out the cache's own).
        /// </summary>
        public ITextRenderingParameters Get(in TextRenderingParameters props)
        {
            return GetNoAddRef(in props).CreateRef<ITextRenderingParameters>();
        }

        /// <summary>
        /// Returns a new reference to the system's default rendering parameters, which the caller
        /// disposes.
        /// </summary>
        public ITextRenderingParameters GetDefault()
        {
            return this.lazyDefaultTextRenderingParameters.Value.CreateRef<ITextRenderingParameters>();
        }
    }
}
