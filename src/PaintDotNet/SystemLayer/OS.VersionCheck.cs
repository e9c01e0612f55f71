using PaintDotNet.Runtime;

namespace PaintDotNet.SystemLayer;

internal static partial class OS
{
    /// <summary>
    /// Whether the running Windows is at least the given version, build and service pack; the
    /// check itself (VerifyVersionInfo on the version, build and service pack) is OSInfo's.
    /// </summary>
    private static bool CheckWindowsVersion(int major, int minor, int build, short servicePackLevel)
    {
        return OSInfo.VerifyWindowsVersion(major, minor, build, servicePackLevel);
    }
}
