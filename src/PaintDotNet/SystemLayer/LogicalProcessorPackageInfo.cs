/*
 * Immutable record of one physical processor package, holding only the 64-bit mask of its logical
 * processors.
 */
namespace PaintDotNet.SystemLayer
{
    internal readonly struct LogicalProcessorPackageInfo
    {
        private readonly ulong processorMask;

        public ulong ProcessorMask => this.processorMask;

        internal LogicalProcessorPackageInfo(ulong processorMask)
        {
            this.processorMask = processorMask;
        }
    }
}
