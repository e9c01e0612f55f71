/*
 * Maps each cleanup mode to whether it triggers a garbage collection: Normal returns false, the
 * three GC modes return true, and any other value throws.
 */
namespace PaintDotNet.Runtime
{
    internal static class CleanupModeExtensions
    {
        public static bool IncludesGC(this CleanupMode mode)
        {
            switch (mode)
            {
                case CleanupMode.Normal:
                    return false;

                case CleanupMode.IncludeGC:
                case CleanupMode.IncludeFullGC:
                case CleanupMode.IncludeFullGCAndLohCompaction:
                    return true;

                default:
                    throw ExceptionUtil.InvalidEnumArgumentException(mode, nameof(mode));
            }
        }
    }
}
