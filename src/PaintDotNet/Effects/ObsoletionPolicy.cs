/*
 * Compile-time constants describing the classic effect system's deprecation, a message and an
 * error flag, so they can serve as attribute arguments.
 */
namespace PaintDotNet.Effects
{
    internal static class ObsoletionPolicy
    {
        public static class ClassicEffectSystem
        {
            public const string Message = "The classic effect system has been deprecated. Please move over to the modern replacements: BitmapEffect for CPU rendering, and GpuEffect for GPU rendering via Direct2D.";
            public const bool Error = true;
        }
    }
}
