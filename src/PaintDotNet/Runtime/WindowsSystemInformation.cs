/*
 * Read-only value types wrap a Windows memory status record (MEMORYSTATUSEX) and logical processor
 * topology records, and each one exposes its stored fields through typed properties.
 * LogicalProcessorInfo groups the core, cache, NUMA node and package record lists passed to its
 * internal constructor. The extension methods derive physical and logical core counts from the
 * core list alone. Processor masks are 64-bit values in which each set bit marks one logical
 * processor.
 */
#nullable enable

using System.Collections.Generic;
using System.Numerics;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Runtime;

internal readonly struct GlobalMemoryStatus
{
    private readonly MEMORYSTATUSEX data;

    public GlobalMemoryStatus(in MEMORYSTATUSEX data)
    {
        this.data = data;
    }

    /// <summary>
    /// dwMemoryLoad is unsigned, and Windows reports it as a 0–100 percentage, so the cast to int
    /// does not lose information.
    /// </summary>
    public int MemoryLoadPercent => (int)data.dwMemoryLoad;

    public ulong TotalPhysicalBytes => data.ullTotalPhys;

    public ulong AvailablePhysicalBytes => data.ullAvailPhys;

    public ulong TotalPageFileBytes => data.ullTotalPageFile;

    public ulong AvailablePageFileBytes => data.ullAvailPageFile;

    public ulong TotalVirtualBytes => data.ullTotalVirtual;

    public ulong AvailableVirtualBytes => data.ullAvailVirtual;
}

internal readonly struct LogicalProcessorCacheInfo
{
    private readonly ulong processorMask;
    /// <summary>
    /// The fields are narrower than their properties (byte, ushort, uint) and widen to int only
    /// when read.
    /// </summary>
    private readonly byte level;
    private readonly byte associativity;
    private readonly ushort lineSize;
    private readonly uint size;

    public ulong ProcessorMask => processorMask;

    public int Level => level;

    public int Associativity => associativity;

    public int LineSize => lineSize;

    /// <summary>
    /// A uint size above int.MaxValue would come out negative after this unchecked cast.
    /// </summary>
    public int Size => (int)size;

    internal LogicalProcessorCacheInfo(ulong processorMask, byte level, byte associativity, ushort lineSize, uint size)
    {
        this.processorMask = processorMask;
        this.level = level;
        this.associativity = associativity;
        this.lineSize = lineSize;
        this.size = size;
    }
}

internal readonly struct LogicalProcessorCoreInfo
{
    private readonly ulong processorMask;
    private readonly bool sharesFunctionalUnits;

    public ulong ProcessorMask => processorMask;

    public bool SharesFunctionalUnits => sharesFunctionalUnits;

    internal LogicalProcessorCoreInfo(ulong processorMask, bool sharesFunctionalUnits)
    {
        this.processorMask = processorMask;
        this.sharesFunctionalUnits = sharesFunctionalUnits;
    }
}

/// <summary>
/// Stores the four list references exactly as given, with no null checks, so any later changes made
/// through those lists show up here too.
/// </summary>
internal sealed class LogicalProcessorInfo
{
    private IReadOnlyList<LogicalProcessorCoreInfo> cores;
    private IReadOnlyList<LogicalProcessorCacheInfo> caches;
    private IReadOnlyList<LogicalProcessorNumaNodeInfo> numaNodes;
    private IReadOnlyList<LogicalProcessorPackageInfo> packages;

    public IReadOnlyList<LogicalProcessorCoreInfo> Cores => cores;

    public IReadOnlyList<LogicalProcessorCacheInfo> Caches => caches;

    public IReadOnlyList<LogicalProcessorNumaNodeInfo> NumaNodes => numaNodes;

    public IReadOnlyList<LogicalProcessorPackageInfo> Packages => packages;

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
    /// Counts each entry in Cores, starting from zero, so an empty list yields 0. For example, a
    /// mask of 0b11 counts as 1 when SharesFunctionalUnits is true and as 2 when it is false.
    /// </summary>
    public static int GetPhysicalCoreCount(this LogicalProcessorInfo processorInfo)
    {
        int coreCount = 0;

        foreach (var core in processorInfo.Cores)
        {
            if (core.SharesFunctionalUnits)
            {
                // Each core is assumed to be aliased so it counts as only 1 core
                coreCount++;
            }
            else
            {
                // Each bit set in the processor mask corresponds
                // to a logical core, so the total core count is the
                // number of bits set
                int popcount = BitOperations.PopCount(core.ProcessorMask);
                coreCount += popcount;
            }
        }

        return coreCount;
    }

    /// <summary>
    /// ORs all the core masks together so a bit that appears in several cores is counted only once.
    /// For example, masks 0b0011, 0b0110 and 0b1100 combine to 0b1111, which gives 4. An empty list
    /// gives 0.
    /// </summary>
    public static int GetLogicalCoreCount(this LogicalProcessorInfo processorInfo)
    {
        ulong mask = 0;

        foreach (var core in processorInfo.Cores)
        {
            mask |= core.ProcessorMask;
        }

        return BitOperations.PopCount(mask);
    }
}

internal readonly struct LogicalProcessorNumaNodeInfo
{
    private readonly ulong processorMask;
    /// <summary>
    /// Stored as given; this struct does not check it against the mask.
    /// </summary>
    private readonly int nodeNumber;

    public ulong ProcessorMask => processorMask;

    public int NodeNumber => nodeNumber;

    internal LogicalProcessorNumaNodeInfo(ulong processorMask, int nodeNumber)
    {
        this.processorMask = processorMask;
        this.nodeNumber = nodeNumber;
    }
}

/// <summary>
/// Holds only the mask of the logical processors that belong to one package.
/// </summary>
internal readonly struct LogicalProcessorPackageInfo
{
    private readonly ulong processorMask;

    public ulong ProcessorMask => processorMask;

    internal LogicalProcessorPackageInfo(ulong processorMask)
    {
        this.processorMask = processorMask;
    }
}
