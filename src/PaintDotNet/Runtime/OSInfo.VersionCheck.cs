using System;

namespace PaintDotNet.Runtime
{
    internal static partial class OSInfo
    {
        /// <summary>
        /// True when the running Windows is at least major.minor.build and, at exactly that build,
        /// has at least the given service pack. Any other operating system gives false.
        /// </summary>
        private static bool CheckWindowsVersion(int major, int minor, int build, short servicePackLevel)
        {
            if (!OperatingSystem.IsWindows())
            {
                return false;
            }

            Version current = Environment.OSVersion.Version;
            int comparison = new Version(current.Major, current.Minor, Math.Max(0, current.Build)).CompareTo(new Version(major, minor, build));
            if (comparison != 0)
            {
                return comparison > 0;
            }

            return GetServicePackMajor(Environment.OSVersion.ServicePack) >= servicePackLevel;
        }

        /// <summary>
        /// The number in a service pack name such as "Service Pack 2"; 0 when there is none.
        /// </summary>
        private static int GetServicePackMajor(string? servicePack)
        {
            if (string.IsNullOrWhiteSpace(servicePack))
            {
                return 0;
            }

            int end = servicePack.Length;
            int start = end;
            while (start > 0 && char.IsAsciiDigit(servicePack[start - 1]))
            {
                --start;
            }

            return start < end && int.TryParse(servicePack.AsSpan(start, end - start), out int number) ? number : 0;
        }
    }
}
