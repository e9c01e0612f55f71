/*
 * Holds four read-only lists (cores, caches, NUMA nodes and packages), each kept exactly as passed
 * to the constructor. The extension methods derive physical and logical core counts from the core
 * list alone; the cache, node and package lists are stored for callers to read.
 */
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Numerics;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer
{
    internal sealed class LogicalProcessorInfo
    {
        private IReadOnlyList<LogicalProcessorCoreInfo> cores;
        private IReadOnlyList<LogicalProcessorCacheInfo> caches;
        private IReadOnlyList<LogicalProcessorNumaNodeInfo> numaNodes;
        private IReadOnlyList<LogicalProcessorPackageInfo> packages;

        public IReadOnlyList<LogicalProcessorCoreInfo> Cores => this.cores;

        public IReadOnlyList<LogicalProcessorCacheInfo> Caches => this.caches;

        public IReadOnlyList<LogicalProcessorNumaNodeInfo> NumaNodes => this.numaNodes;

        public IReadOnlyList<LogicalProcessorPackageInfo> Packages => this.packages;

        internal LogicalProcessorInfo(
            IReadOnlyList<LogicalProcessorCoreInfo> cores,
            IReadOnlyList<LogicalProcessorCacheInfo> caches,
            IReadOnlyList<LogicalProcessorNumaNodeInfo> numaNodes,
            IReadOnlyList<LogicalProcessorPackageInfo> packages)
        {
            this.cores = cores;
            this.caches = caches;
            this.numaNodes = numaNodes;
            this.packages = packages;
        }
    }

    internal static class LogicalProcessorInfoExtensions
    {
        /// <summary>
        /// A core that shares functional units counts as one physical core. Otherwise each set bit
        /// in its mask counts as one core: a mask of 0b11 gives 1 if shared and 2 if not. An empty
        /// core list gives 0.
        /// </summary>
        public static int GetPhysicalCoreCount(this LogicalProcessorInfo processorInfo)
        {
            int count = 0;

            foreach (LogicalProcessorCoreInfo coreInfo in processorInfo.Cores)
            {
                if (coreInfo.SharesFunctionalUnits)
                {
                    ++count;
                }
                else
                {
                    int c = BitOperations.PopCount(coreInfo.ProcessorMask);
                    count += c;
                }
            }

            return count;
        }

        public static int GetLogicalCoreCount(this LogicalProcessorInfo processorInfo)
        {
            // Masks are OR-ed together, so a processor listed under several cores is counted once.
            // For example, 0b0011 and 0b0110 combine to 0b0111, which gives 3. Only the 64
            // positions of a ulong can be counted.
            ulong processorMask = 0;

            foreach (LogicalProcessorCoreInfo coreInfo in processorInfo.Cores)
            {
                processorMask |= coreInfo.ProcessorMask;
            }

            return BitOperations.PopCount(processorMask);
        }
    }
}
