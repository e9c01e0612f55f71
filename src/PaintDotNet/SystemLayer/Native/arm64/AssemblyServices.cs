using System.Runtime.CompilerServices;

namespace PaintDotNet.SystemLayer.Native.arm64
{
    /// <summary>
    /// Provides miscellaneous services for the assembly.
    /// </summary>
    public static class AssemblyServices
    {
        /// <summary>
        /// An empty body with inlining disabled, so a call to it is a real call that causes this
        /// assembly to be loaded.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Initialize()
        {
        }
    }
}
