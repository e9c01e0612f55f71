using PaintDotNet.Collections;

namespace PaintDotNet.Brushes
{
    /// <summary>
    /// The stages of the stroke path, each reading the one before: the input points without the
    /// jitter at the stroke's start (debounced), without repeats (deduped), optionally smoothed, and
    /// the brush stamps placed along the result.
    /// </summary>
    internal sealed partial class SampledBrushStrokePath
    {
        private readonly BrushInputPointDebounceList debouncedInputPoints;
        private readonly BrushInputPointDedupeList dedupedInputPoints;
        private readonly SmoothedBrushInputPointList? smoothedInputPath;
        private readonly BrushStrokeSampleWetList strokeSamples;
    }
}
