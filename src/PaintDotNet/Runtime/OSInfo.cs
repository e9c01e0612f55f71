/*
 * Answers questions about the running Windows version and edition. Version checks compare
 * Environment.OSVersion, read once at type initialisation, against fixed build numbers;
 * SupportedOSPlatformGuard lets the platform analyzer treat a true result as proof of that OS
 * level. The edition check asks GetProductInfo for a product type, and CanLoadAndRunArbitraryCode
 * is derived from it. The product name is read from the registry once and cached.
 */
using Microsoft.Win32;
using System;
using System.Runtime.Versioning;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Runtime
{
    internal static partial class OSInfo
    {
        // Version numbers:
        // https://docs.microsoft.com/en-us/windows/release-health/release-information

        private static readonly Version osVersion =
            Environment.OSVersion.Version;

        private static readonly Version win10v1809 =
            new Version(10, 0, 17763, 0); // released Nov 13, 2018

        private static readonly Version win10v19H1 =
            new Version(10, 0, 18362, 0); // released Apr 30, 2019

        private static readonly Version win10v19H2 =
            new Version(10, 0, 18363, 0); // released Nov 12, 2019

        private static readonly Version win10v20H1 =
            new Version(10, 0, 19041, 0); // released May 27, 2020

        private static readonly Version win10v20H2 =
            new Version(10, 0, 19042, 0); // released Oct 20, 2020

        private static readonly Version win10v21H1 =
            new Version(10, 0, 19043, 0); // realeased May 18, 2021

        private static readonly Version win10v21H2 =
            new Version(10, 0, 19044, 0); // realeased Nov 16, 2021

        /// <summary>
        /// Windows 11 keeps major version 10 and is told apart from Windows 10 only by its build
        /// number.
        /// </summary>
        private static readonly Version win11 =
            new Version(10, 0, 22000, 0);

        private static readonly Version win11v22H2 =
            new Version(10, 0, 22621, 0);

        private static readonly Version win11v24H2 =
            new Version(10, 0, 26100, 0);

        [SupportedOSPlatformGuard("windows10.0.17763.0")]
        public static bool IsWin10v1809OrLater => osVersion >= win10v1809;

        [SupportedOSPlatformGuard("windows10.0.19362.0")]
        public static bool IsWin10v19H1OrLater => osVersion >= win10v19H1;

        [SupportedOSPlatformGuard("windows10.0.18363.0")]
        public static bool IsWin10v19H2OrLater => osVersion >= win10v19H2;

        [SupportedOSPlatformGuard("windows10.0.19041.0")]
        public static bool IsWin10v20H1OrLater => osVersion >= win10v20H1;

        [SupportedOSPlatformGuard("windows10.0.19042.0")]
        public static bool IsWin10v20H2OrLater => osVersion >= win10v20H2;

        [SupportedOSPlatformGuard("windows10.0.19043.0")]
        public static bool IsWin10v21H1OrLater => osVersion >= win10v21H1;

        [SupportedOSPlatformGuard("windows10.0.19044.0")]
        public static bool IsWin10v21H2OrLater => osVersion >= win10v21H2;

        [SupportedOSPlatformGuard("windows10.0.22000.0")]
        public static bool IsWin11OrLater => osVersion >= win11;

        [SupportedOSPlatformGuard("windows10.0.22621.0")]
        internal static bool IsWin11v22H2OrLater => osVersion >= win11v22H2;

        [SupportedOSPlatformGuard("windows10.0.26100.0")]
        public static bool IsWin11v24H2OrLater => osVersion >= win11v24H2;

        // From Windows SDK

        internal static bool IsWin10_S
        {
            get
            {
                const uint PRODUCT_CLOUD = 0x000000B2;
                const uint PRODUCT_CLOUDN = 0x000000B3;

                // ProductType returns 0 when the query fails, which matches neither constant, so a
                // failure reads as not being this edition.
                var result = ProductType;
                return result is PRODUCT_CLOUD or PRODUCT_CLOUDN;
            }
        }

        private static string? productName = null;
        /// <summary>
        /// The name is computed on first read and kept in the static field afterwards.
        /// </summary>
        public static string ProductName => productName ??= GetProductName();

        public static unsafe long ProductType
        {
            get
            {
                uint productType = default;
                // The call passes fixed version arguments rather than the running OS version, and
                // the type it writes out is widened to long.
                bool result = TerraFX.Interop.Windows.Windows.GetProductInfo(0x0A, 0, 22621, 0, &productType);

                if (!result)
                {
                    return 0;
                }

                return productType;
            }
        }

        private static string GetProductName()
        {
            // A missing registry key, a missing value, a non-string value or a read error all fall
            // back to plain "Windows".
            var tempProductName = GetProductNameRaw() ?? "Windows";

            if (!IsWin11OrLater)
            {
                return tempProductName;
            }
            else
            {
                // Build numbers alone separate Windows 11, so a registry name such as "Windows 10
                // Pro" on a Windows 11 build is reported as "Windows 11 Pro"; the match ignores
                // case.
                return tempProductName.Replace("Windows 10", "Windows 11", StringComparison.OrdinalIgnoreCase);
            }
        }

        private static string? GetProductNameRaw()
        {
            try
            {
                using var cvKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion");

                if (cvKey == null)
                {
                    return null;
                }
                else
                {
                    return cvKey.GetValue("ProductName") as string;
                }
            }
            catch (Exception ex) when (!ex.IsCriticalException())
            {
                return null;
            }
        }

        public static bool CanLoadAndRunArbitraryCode => !IsWin10_S;

        // ServicePackLevel is limited to [0, 32767]
        public static bool VerifyWindowsVersion(int major, int minor, int build, int servicePackLevel)
        {
            // The level is clamped into a short: 40000 becomes 32767 and -5 becomes 0, before
            // CheckWindowsVersion is called.
            short servicePackLevel2 = (short)int.Clamp(servicePackLevel, 0, short.MaxValue);
            return CheckWindowsVersion(major, minor, build, servicePackLevel2);
        }

        /// <summary>
        /// A new Version is built on every read and compared with the cached OS version.
        /// </summary>
        public static bool CanEmulateX64OnArm64 => osVersion >= new Version(10, 0, 21277, 0);
    }
}
