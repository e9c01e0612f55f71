/*
 * Names the two pixel formats a target may use, with Pbgra32 as the default value 0.
 */
namespace PaintDotNet.Effects.Gpu
{
    internal enum TargetPixelFormat
    {
        Pbgra32 = 0,
        Prgba64 = 1,
    }
}
