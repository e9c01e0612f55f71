/*
 * Immutable record of one processor cache: the processor mask it serves, its level, associativity,
 * line size and total size. The byte, ushort and uint fields are widened to int by the properties,
 * so callers can do arithmetic without casting.
 */
namespace PaintDotNet.SystemLayer
{
    internal readonly struct LogicalProcessorCacheInfo
    {
        private readonly ulong processorMask;
        private readonly byte level;
        private readonly byte associativity;
        private readonly ushort lineSize;
        private readonly uint size;

        public ulong ProcessorMask => this.processorMask;
        public int Level => this.level;
        public int Associativity => this.associativity;
        public int LineSize => this.lineSize;
        public int Size => (int)this.size;

        internal LogicalProcessorCacheInfo(
            ulong processorMask,
            byte level,
            byte associativity,
            ushort lineSize,
            uint size)
        {
            this.processorMask = processorMask;
            this.level = level;
            this.associativity = associativity;
            this.lineSize = lineSize;
            this.size = size;
        }
    }
}
