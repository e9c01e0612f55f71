/*
 * Repairs an installed Windows Installer product from the command line. It reads the product code
 * from a registry key under HKEY_LOCAL_MACHINE and asks Windows Installer to reinstall the
 * product's files. Main prints the banner, decides whether to pause at the end, and wraps MainImpl
 * so that any exception still yields a nonzero exit code. MainImpl first checks for the
 * Administrator role, then reads and normalizes the product GUID, then calls MsiReinstallProductW
 * and returns its result as the exit code.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Threading;

namespace PdnRepair
{
    public sealed class Program
    {
        /// <summary>
        /// Matched case-insensitively against every argument, so "/NOPAUSE" also suppresses the
        /// final prompt.
        /// </summary>
        private const string noPauseArg = "/nopause";
        internal const uint REINSTALLMODE_REPAIR = 0x00000001;
        internal const uint REINSTALLMODE_FILEMISSING = 0x00000002;
        internal const uint REINSTALLMODE_FILEOLDERVERSION = 0x00000004;
        internal const uint REINSTALLMODE_FILEEQUALVERSION = 0x00000008;
        internal const uint REINSTALLMODE_FILEEXACT = 0x00000010;
        internal const uint REINSTALLMODE_FILEVERIFY = 0x00000020;
        /// <summary>
        /// The only mode passed to MsiReinstallProductW; it reinstalls every file whatever its
        /// version.
        /// </summary>
        internal const uint REINSTALLMODE_FILEREPLACE = 0x00000040;
        internal const uint REINSTALLMODE_MACHINEDATA = 0x00000080;
        internal const uint REINSTALLMODE_USERDATA = 0x00000100;
        internal const uint REINSTALLMODE_SHORTCUT = 0x00000200;
        internal const uint REINSTALLMODE_PACKAGE = 0x00000400;

        internal const uint ERROR_SUCCESS = 0x00000000;
        internal const uint ERROR_ELEVATION_REQUIRED = 740;
        /// <summary>
        /// Both reboot codes count as success in MainImpl, but they still reach the caller as
        /// nonzero exit codes.
        /// </summary>
        internal const uint ERROR_SUCCESS_REBOOT_REQUIRED = 3010;
        internal const uint ERROR_SUCCESS_REBOOT_INITIATED = 1641;

        /// <summary>
        /// Returns a Win32 error code, such as 0 or 3010, rather than throwing.
        /// </summary>
        [DllImport("msi.dll", EntryPoint = "MsiReinstallProductW", CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.U4)]
        internal static extern UInt32 MsiReinstallProductW (
            [MarshalAs(UnmanagedType.LPWStr)] string szProduct,
            UInt32 dwReinstallMode);

        public static int Main(string[] args)
        {
            Console.WriteLine("paint.net Repair Tool");
            Console.WriteLine();
            Console.WriteLine("The return code from this utility is 0 (success), 1 (fail), or an MSI error code like ERROR_SUCCESS_REBOOT_REQUIRED (3010).");

            bool doPause = !args.Contains(noPauseArg, StringComparer.OrdinalIgnoreCase);

            if (doPause)
            {
                Console.WriteLine("Use /nopause to avoid 'Press Enter to exit...' at completion.");
            }

            Console.WriteLine();

            int rc;

            try
            {
                rc = MainImpl(args);
            }
            catch (Exception ex)
            {
                Console.WriteLine();
                Console.WriteLine("*** Error: Unhandled exception: ");
                Console.WriteLine(ex.ToString());

                // An exception's HResult becomes the exit code; for example, 0x80004005 gives
                // -2147467259.
                rc = ex.HResult;

                // An exception whose HResult is 0 would otherwise look like success, so 1 is used
                // instead.
                if (rc == 0)
                {
                    rc = 1;
                }
            }

            Console.WriteLine();
            Console.WriteLine($"Return code is {rc}");

            if (doPause)
            {
                Console.WriteLine("Press Enter to exit...");
                Console.ReadLine();
            }

            return rc;
        }

        private static int MainImpl(string[] args)
        {
            // This must run before Thread.CurrentPrincipal is read; under the default policy the
            // principal is not a WindowsPrincipal, and the cast below would throw.
            Thread.GetDomain().SetPrincipalPolicy(PrincipalPolicy.WindowsPrincipal);
            WindowsPrincipal wp = (WindowsPrincipal)Thread.CurrentPrincipal;
            // A non-elevated token from an administrator account under UAC fails this check, so
            // the tool exits with 740 before touching the registry.
            if (!wp.IsInRole(WindowsBuiltInRole.Administrator))
            {
                Console.WriteLine("This utility must be run with administrator privilege.");
                return (int)ERROR_ELEVATION_REQUIRED;
            }

            string productCodeGuidString;

            Console.Write($"* Opening registry key, HKEY_LOCAL_MACHINE\\SOFTWARE\\paint.net: ");
            using (var pdnKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\paint.net"))
            {
                if (pdnKey != null)
                {
                    Console.WriteLine("ok");
                }
                else
                {
                    Console.WriteLine("not found. Cannot continue.");
                    return 1;
                }

                Console.Write($"* Retrieving MSI product code GUID from ProductCode value: ");

                // If the value is missing, the null reaches the Guid constructor and throws. A
                // non-string value throws at the cast. Main catches either one.
                string productGuidString = (string)pdnKey.GetValue("ProductCode", null, Microsoft.Win32.RegistryValueOptions.DoNotExpandEnvironmentNames);
                Guid productGuid = new Guid(productGuidString);
                // Reformats any accepted GUID spelling into the braced uppercase form, such as
                // "{0A1B...}", which is what Windows Installer expects for product codes.
                productCodeGuidString = productGuid.ToString("B", CultureInfo.InvariantCulture).ToUpper(CultureInfo.InvariantCulture);
                Console.WriteLine(productCodeGuidString);
            }

            Console.Write("* Attempting to repair with MsiReinstallProductW(REINSTALLMODE_FILEREPLACE) (same as msiexec.exe /fa): ");

            uint dwResult = MsiReinstallProductW(productCodeGuidString, REINSTALLMODE_FILEREPLACE);

            if (dwResult == ERROR_SUCCESS)
            {
                Console.WriteLine("success");
            }
            else if (dwResult == ERROR_SUCCESS_REBOOT_INITIATED || dwResult == ERROR_SUCCESS_REBOOT_REQUIRED)
            {
                Console.WriteLine("success, but REBOOT IS REQUIRED, dwResult=" + dwResult.ToString(CultureInfo.InvariantCulture));
            }
            else
            {
                Console.WriteLine("failed, dwResult=" + dwResult.ToString(CultureInfo.InvariantCulture));
            }

            // The uint result is cast to int, so codes like 3010 or other failures pass through
            // unchanged as the process exit code.
            return (int)dwResult;
        }
    }
}
