/*
 * Answers questions about the running Windows installation: its product type and display name,
 * version checks, the host's native CPU architecture, and whether an update is waiting for a
 * reboot. Most answers come from Win32 calls or the registry under HKEY_LOCAL_MACHINE. The product
 * name is read once and cached, and the OS version is captured once when the type is initialized.
 * The reboot check combines three registry probes, each run against the default registry view and
 * again with KEY_WOW64_64KEY. Native registry handles are closed in finally blocks, so early
 * returns do not leave them open.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using Microsoft.Win32;
using PaintDotNet.Interop;
using PaintDotNet.SystemLayer;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer;

using Windows = TerraFX.Interop.Windows.Windows;

internal static partial class OS
{
    /// <summary>
    /// True only for the two product types 0xB2 and 0xB3; when GetProductInfo fails, ProductType is
    /// 0 and this is false.
    /// </summary>
    internal static bool IsWin10_S => ProductType is 0xB2 or 0xB3;

    /// <summary>
    /// Cache for ProductName; null until the first read.
    /// </summary>
    private static string? productName = null;

    internal static string ProductName
    {
        get
        {
            // Computed on first access only; concurrent first reads may each call GetProductName,
            // and the last assignment is kept.
            productName ??= GetProductName();
            return productName;
        }
    }

    /// <summary>
    /// Not cached: each read calls GetProductInfo again.
    /// </summary>
    internal unsafe static long ProductType
    {
        get
        {
            uint dwReturnedProductType = 0;
            // The version arguments are fixed values rather than the running OS version; the
            // returned uint is widened to long.
            bool success = Windows.GetProductInfo(10, 0, 22621, 0, &dwReturnedProductType);
            if (!success)
            {
                // Zero is what callers such as IsWin10_S see as an unknown type.
                return 0;
            }

            return dwReturnedProductType;
        }
    }

    private static string GetProductName()
    {
        // A missing or unreadable registry value falls back to the plain name "Windows".
        string name = GetProductNameRaw() ?? "Windows";

        // Below Windows 11 the registry text is returned unchanged; on Windows 11 or later, for
        // example, "Windows 10 Pro" becomes "Windows 11 Pro".
        if (!WindowsUtil.IsWin11OrLater)
        {
            return name;
        }

        // Clean up messed up version on Windows 11
        name = name.Replace("Windows 10", "Windows 11", StringComparison.InvariantCultureIgnoreCase);

        return name;
    }

    private static string? GetProductNameRaw()
    {
        try
        {
            // The key may be absent, so OpenSubKey can return null and the null-conditional below
            // yields null instead of throwing.
            using var registryKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion");
            // A value of a non-string type is treated as missing because the as-cast gives null.
            string? temp = registryKey?.GetValue(@"ProductName") as string;

            if (temp is not null)
            {
                return temp;
            }
        }
        catch (Exception ex) when (!ExceptionUtil.IsCriticalException(ex))
        {
        }

        // Reached when the key or value is missing, or when the filter swallowed a non-critical
        // exception; exceptions that ExceptionUtil.IsCriticalException accepts propagate instead.
        return null;
    }

    /// <summary>
    /// False exactly when IsWin10_S is true.
    /// </summary>
    internal static bool CanLoadAndRunArbitraryCode => !OS.IsWin10_S;

    internal static bool VerifyWindowsVersion(int major, int minor, int build, int servicePackLevel)
    {
        // Clamps before narrowing to short, so -1 becomes 0 and 40000 becomes 32767 instead of
        // wrapping.
        short spLevel = (short)Int32Extensions.Clamp(servicePackLevel, 0, short.MaxValue);
        return CheckWindowsVersion(major, minor, build, spLevel);
    }

    /// <summary>
    /// Read once at type initialization and reused by CanEmulateX64OnArm64.
    /// </summary>
    private static readonly Version osVersion = Environment.OSVersion.Version;

    /// <summary>
    /// Plain Version comparison against 10.0.21277.0: for example 10.0.22621.x gives true and
    /// 10.0.19045.x gives false.
    /// </summary>
    internal static bool CanEmulateX64OnArm64
        => osVersion >= new Version(major: 10, minor: 0, build: 21277, revision: 0);

    internal static Architecture GetNativeArchitectureInternal()
    {
        // Delegates to the IsWow64Process2-based lookup below.
        return GetOSArchitectureWin10v1709();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static unsafe Architecture GetOSArchitectureWin10v1709()
    {
        ushort currentMachine = 0;
        ushort nativeMachine = 0;
        // nativeMachine receives the host's machine type regardless of how this process itself
        // runs; currentMachine is requested but not used.
        bool retVal = Windows.IsWow64Process2(Windows.GetCurrentProcess(), &currentMachine, &nativeMachine);
        if (retVal == false)
        {
            // The last error is read right after the failing call, before any other call can
            // overwrite it.
            int gle = Marshal.GetLastSystemError();
            throw new Win32Exception(
                error: gle,
                message: "IsWow64Process2 returned FALSE");
        }

        // Maps IMAGE_FILE_MACHINE_* values to Architecture; an x64 process emulated on an ARM64
        // host gets Arm64 here because the host's type is used.
        switch (nativeMachine)
        {
            case Windows.IMAGE_FILE_MACHINE_I386:
                return Architecture.X86;

            case Windows.IMAGE_FILE_MACHINE_AMD64:
                return Architecture.X64;

            case Windows.IMAGE_FILE_MACHINE_ARM:
                return Architecture.Arm;

            case Windows.IMAGE_FILE_MACHINE_ARM64:
                return Architecture.Arm64;

            default:
                // Any machine type without a case throws instead of being guessed.
                throw new InvalidOperationException($"{nameof(nativeMachine)} value of {nativeMachine} is not recognized");
        }
    }

    /// <summary>
    /// Gets a value that indicates if a Windows Update reboot is currently pending.
    /// </summary>
    internal static bool IsUpdateRebootPending
    {
        get
        {
            // All six probes run before combining, so every registry check executes even when an
            // earlier one is true; false uses the default view, true adds KEY_WOW64_64KEY.
            bool a1 = IsSessionManagerRebootRequired(false);
            bool a2 = IsWindowsUpdateRebootRequired(false);
            bool a3 = IsMicrosoftUpdateRebootRequired(false);
            bool b1 = IsSessionManagerRebootRequired(true);
            bool b2 = IsWindowsUpdateRebootRequired(true);
            bool b3 = IsMicrosoftUpdateRebootRequired(true);
            return a1 || a2 || a3 || b1 || b2 || b3;
        }
    }

    /// <summary>
    /// True when PendingFileRenameOperations under Session Manager is a REG_MULTI_SZ holding an
    /// entry that starts with '!'; a missing key or value, another value type, or any query error
    /// gives false.
    /// </summary>
    private unsafe static bool IsSessionManagerRebootRequired(bool checkWow64Key)
    {
        HKEY hKey = HKEY.NULL;

        try
        {
            uint samDesired = Windows.KEY_READ;
            if (checkWow64Key)
            {
                samDesired |= Windows.KEY_WOW64_64KEY;
            }

            int lsResult;
            fixed (char* subKeyName = @"SYSTEM\CurrentControlSet\Control\Session Manager")
            {
                lsResult = Windows.RegOpenKeyExW(HKEY.HKEY_LOCAL_MACHINE, subKeyName, 0, samDesired, &hKey);
            }

            if (lsResult != 0 || hKey == HKEY.NULL)
            {
                return false;
            }

            uint valueType = 0;
            uint dataByteLen = 4;

            fixed (char* valueName = "PendingFileRenameOperations")
            {
                // First query passes a null data pointer to learn the value type and the byte size
                // needed; ERROR_MORE_DATA is accepted here as well as success.
                lsResult = Windows.RegQueryValueExW(hKey, valueName, null, &valueType, null, &dataByteLen);
            }

            switch (lsResult)
            {
                case ERROR.ERROR_SUCCESS:
                case ERROR.ERROR_MORE_DATA:
                    break;

                default:
                    return false;
            }

            if (valueType != Windows.REG_MULTI_SZ)
            {
                return false;
            }

            // Allocated from the byte length just reported and released by the using declaration
            // on every exit path.
            using var data = NativeAlloc<char>.AllocFromMinByteSize(dataByteLen, true);

            fixed (char* valueName = "PendingFileRenameOperations")
            {
                // Second query fills the buffer; any nonzero result gives false.
                lsResult = Windows.RegQueryValueExW(hKey, valueName, null, &valueType, (byte*)(void*)data, &dataByteLen);
            }

            if (lsResult != 0)
            {
                return false;
            }

            // Bytes to UTF-16 chars; an odd trailing byte is dropped.
            uint dataCharLen = dataByteLen / 2;
            // Starts true so a '!' as the very first char counts as the start of an entry.
            bool prevCharWasNull = true;

            // Walks the NUL-separated strings: a '!' right after a NUL or at the start returns
            // true, e.g. "a\0!b\0\0" is true while "a!b\0\0" is false.
            for (uint i = 0; i < dataCharLen; ++i)
            {
                char c = data[i];
                switch (c)
                {
                    case '\0':
                        prevCharWasNull = true;
                        break;

                    case '!':
                        if (prevCharWasNull)
                        {
                            return true;
                        }

                        break;

                    default:
                        prevCharWasNull = false;
                        break;
                }
            }

            return false;
        }
        finally
        {
            if (hKey != HKEY.NULL)
            {
                // The close result is ignored; the handle is opened and closed only within this
                // method.
                _ = Windows.RegCloseKey(hKey);
                hKey = HKEY.NULL;
            }
        }
    }

    /// <summary>
    /// True only when the RebootRequired key exists and holds at least one value; names and data of
    /// the values are not examined.
    /// </summary>
    private unsafe static bool IsWindowsUpdateRebootRequired(bool checkWow64Key)
    {
        HKEY hKey = HKEY.NULL;

        char* buffer = null;

        try
        {
            uint samDesired = Windows.KEY_READ;
            if (checkWow64Key)
            {
                samDesired |= Windows.KEY_WOW64_64KEY;
            }

            int lsResult;
            fixed (char* subKeyName = @"SOFTWARE\Microsoft\Windows\CurrentVersion\WindowsUpdate\Auto Update\RebootRequired")
            {
                lsResult = Windows.RegOpenKeyExW(HKEY.HKEY_LOCAL_MACHINE, subKeyName, 0, samDesired, &hKey);
            }
            
            if (lsResult != 0 || hKey == HKEY.NULL)
            {
                return false;
            }

            // Room for 64 UTF-16 chars, terminator included, for the first value's name.
            uint maxValueNameChars = 64;
            buffer = (char*)Marshal.AllocHGlobal((int)maxValueNameChars * sizeof(char));

            uint dataSize = 0;
            uint index = 0;
            // Only index 0 is read: success means the key has at least one value.
            lsResult = Windows.RegEnumValueW(
                hKey,
                index,
                buffer,
                &maxValueNameChars,
                null,
                null,
                null,
                &dataSize);

            switch (lsResult)
            {
                case ERROR.ERROR_SUCCESS:
                    return true;

                // ERROR_NO_MORE_ITEMS means the key exists but is empty; every other result is
                // treated the same way.
                case ERROR.ERROR_NO_MORE_ITEMS:
                default:
                    return false;
            }
        }
        finally
        {
            // Freed whether or not the enumeration succeeded.
            if (buffer != null)
            {
                Marshal.FreeHGlobal((nint)buffer);
                buffer = null;
            }

            if (hKey != HKEY.NULL)
            {
                _ = Windows.RegCloseKey(hKey);
                hKey = HKEY.NULL;
            }
        }
    }

    /// <summary>
    /// True when the Flags value under UpdateExeVolatile reads as a nonzero 32-bit number.
    /// </summary>
    private unsafe static bool IsMicrosoftUpdateRebootRequired(bool checkWow64Key)
    {
        HKEY hKey = HKEY.NULL;

        try
        {
            uint samDesired = Windows.KEY_READ;
            if (checkWow64Key)
            {
                samDesired |= Windows.KEY_WOW64_64KEY;
            }

            int lsResult;
            fixed (char* subKeyName = @"SOFTWARE\Microsoft\Updates\UpdateExeVolatile")
            {
                lsResult = Windows.RegOpenKeyExW(HKEY.HKEY_LOCAL_MACHINE, subKeyName, 0, samDesired, &hKey);
            }

            if (lsResult != 0 || hKey == HKEY.NULL)
            {
                return false;
            }

            uint valueType = 0;
            uint flags = 0;
            // Exactly four bytes: a larger value makes the query fail and gives false; the value
            // type is not checked, so any data up to four bytes is read as a uint.
            uint flagsSize = 4;

            fixed (char* valueName = @"Flags")
            {
                lsResult = Windows.RegQueryValueExW(hKey, valueName, null, &valueType, (byte*)&flags, &flagsSize);
            }

            // A missing key or value, a failed read, or Flags equal to 0 all give false.
            if (lsResult == 0 && flags != 0)
            {
                return true;
            }

            return false;
        }
        finally
        {
            if (hKey != HKEY.NULL)
            {
                _ = Windows.RegCloseKey(hKey);
                hKey = HKEY.NULL;
            }
        }
    }
}
