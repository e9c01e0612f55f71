using System.ComponentModel;

namespace PaintDotNet
{
    internal static class DesignModeUtil
    {
        /// <summary>
        /// True when the code runs inside a forms designer rather than in the program.
        /// </summary>
        public static bool DesignMode => LicenseManager.UsageMode == LicenseUsageMode.Designtime;
    }
}
