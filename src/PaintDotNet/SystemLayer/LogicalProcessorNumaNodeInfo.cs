/*
 * Immutable record of one NUMA node: its node number and a 64-bit mask of the logical processors
 * that belong to it.
 */
namespace PaintDotNet.SystemLayer
{
    internal readonly struct LogicalProcessorNumaNodeInfo
    {
        private readonly ulong processorMask;
        private readonly int nodeNumber;

        public ulong ProcessorMask => this.processorMask;

        public int NodeNumber => this.nodeNumber;

        internal LogicalProcessorNumaNodeInfo(ulong processorMask, int nodeNumber)
        {
            this.processorMask = processorMask;
            this.nodeNumber = nodeNumber;
        }
    }
}
