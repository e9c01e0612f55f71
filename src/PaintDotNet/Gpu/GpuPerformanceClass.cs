/*
 * GPU performance classes declared lowest first, so VeryLow is 0.
 */
namespace PaintDotNet.Gpu
{
    internal enum GpuPerformanceClass
    {
        VeryLow,
        Low,
        Good,
    }
}
