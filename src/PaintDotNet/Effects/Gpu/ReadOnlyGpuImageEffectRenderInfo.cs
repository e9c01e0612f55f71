namespace PaintDotNet.Effects.Gpu
{
    /// <summary>
    /// Provides read-only rendering information to an <see cref="IGpuImageEffect" />.
    /// </summary>
    internal record ReadOnlyGpuImageEffectRenderInfo
        : ReadOnlyGpuEffectRenderInfo
        , IReadOnlyGpuImageEffectRenderInfo
    {
        /// <summary>
        /// Default here is this type's own field, which hides the base one, so new instances start
        /// from the image defaults.
        /// </summary>
        public ReadOnlyGpuImageEffectRenderInfo()
            : this(Default)
        {
        }

        public ReadOnlyGpuImageEffectRenderInfo(IReadOnlyGpuImageEffectRenderInfo original)
            : base(original)
        {
        }

        /// <summary>
        /// Takes the base interface so the image Default can start from the base Default.
        /// </summary>
        private ReadOnlyGpuImageEffectRenderInfo(IReadOnlyGpuEffectRenderInfo baseOriginal)
            : base(baseOriginal)
        {
        }

        /// <summary>
        /// The default rendering info for a IReadOnlyGpuImageEffectRenderInfo.
        /// </summary>
        public static readonly new IReadOnlyGpuImageEffectRenderInfo Default = new ReadOnlyGpuImageEffectRenderInfo(ReadOnlyGpuEffectRenderInfo.Default) with
        {
        };
    }
}
