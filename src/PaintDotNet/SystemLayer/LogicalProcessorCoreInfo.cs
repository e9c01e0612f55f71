/*
 * Immutable record of one processor core: a 64-bit mask of the logical processors it holds, and
 * whether those processors share functional units, as hyperthreads do.
 */
namespace PaintDotNet.SystemLayer
{
    internal readonly struct LogicalProcessorCoreInfo
    {
        private readonly ulong processorMask;
        private readonly bool sharesFunctionalUnits;

        public ulong ProcessorMask => this.processorMask;

        public bool SharesFunctionalUnits => this.sharesFunctionalUnits;

        internal LogicalProcessorCoreInfo(ulong processorMask, bool sharesFunctionalUnits)
        {
            this.processorMask = processorMask;
            this.sharesFunctionalUnits = sharesFunctionalUnits;
        }
    }
}
