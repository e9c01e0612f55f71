/*
 * A mutable drawing-effect render info record that is seeded from a read-only instance and turned
 * back into a read-only one.
 */
namespace PaintDotNet.Effects.Gpu
{
    internal record GpuDrawingEffectRenderInfo
        : GpuImageEffectRenderInfo,
          IGpuDrawingEffectRenderInfo
    {
        /// <summary>
        /// Starts from the read-only default by chaining to the copying constructor.
        /// </summary>
        public GpuDrawingEffectRenderInfo()
            : this(ReadOnlyGpuDrawingEffectRenderInfo.Default)
        {
        }

        public GpuDrawingEffectRenderInfo(IReadOnlyGpuDrawingEffectRenderInfo original)
            : base(original)
        {
        }

        public override IReadOnlyGpuDrawingEffectRenderInfo ToReadOnly()
        {
            // Returns a new read-only object built from this record.
            return new ReadOnlyGpuDrawingEffectRenderInfo(this);
        }
    }
}
