/*
 * Ways to choose a GPU, ranging from the default through software to one specific adapter.
 */
namespace PaintDotNet.Gpu
{
    internal enum GpuChoiceType
    {
        Default,
        MinimumPower,
        HighPerformance,
        Software,
        SpecificAdapter,
    }
}
