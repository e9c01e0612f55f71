using PaintDotNet.Interop;
using System;
using System.Buffers;
using System.Runtime.InteropServices;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Updates
{
    using Windows = TerraFX.Interop.Windows.Windows;
    /// <summary>
    /// Reads registry markers that Windows and its update services leave while a restart is still
    /// owed.
    /// </summary>
    internal static class WindowsUpdateInfo
    {
        // https://support.microsoft.com/en-us/kb/832348 is very helpful here
        public static unsafe bool IsUpdateRebootPending
        {
            // All six probes always run, since each opens and closes its own key; any single true
            // result means a reboot is pending.
            get
            {
                bool sessManRebootReq64 = IsSessionManagerRebootRequired(false);
                bool windowsUpdateRebootReq64 = IsWindowsUpdateRebootRequired(false);
                bool microsoftUpdateRebootReq64 = IsMicrosoftUpdateRebootRequired(false);

                // These calls add KEY_WOW64_64KEY, which opens the 64-bit registry view whatever
                // the process bitness.
                bool sessManRebootReq32 = IsSessionManagerRebootRequired(true);
                bool windowsUpdateRebootReq32 = IsWindowsUpdateRebootRequired(true);
                bool microsoftUpdateRebootReq32 = IsMicrosoftUpdateRebootRequired(true);

                return
                    sessManRebootReq64 ||
                    windowsUpdateRebootReq64 ||
                    microsoftUpdateRebootReq64 ||
                    sessManRebootReq32 ||
                    windowsUpdateRebootReq32 ||
                    microsoftUpdateRebootReq32;
            }
        }

        /// <summary>
        /// Returns true only when PendingFileRenameOperations is a REG_MULTI_SZ holding a string
        /// that begins with '!'.
        /// </summary>
        private static unsafe bool IsSessionManagerRebootRequired(bool checkWow64Key)
        {
            HKEY hKey = default;

            // The finally block closes hKey on every return path, including the early ones after a
            // successful open.
            try
            {
                uint samDesired = (uint)Windows.KEY_READ;

                if (checkWow64Key)
                {
                    samDesired |= (uint)Windows.KEY_WOW64_64KEY;
                }

                int hr;

                fixed (char* pSubKey = "SYSTEM\\CurrentControlSet\\Control\\Session Manager")
                {
                    hr = Windows.RegOpenKeyExW(
                        HKEY.HKEY_LOCAL_MACHINE,
                        pSubKey,
                        0,
                        samDesired,
                        &hKey);
                }

                // If we failed to open the key, we can conclude that the operating
                // system did not create it.  This, in turn, means that no reboot is
                // pending via Session Manager.
                if (hr != 0 ||
                    hKey == HKEY.NULL)
                {
                    return false;
                }

                // First query passes no data buffer and only learns the type and the byte size, so
                // ERROR_MORE_DATA is accepted as success.
                uint pendingFileRenameOperationsType = 0;
                uint pendingFileRenameOperationsBufferSize = 4;

                fixed (char* pValueName = "PendingFileRenameOperations")
                {
                    hr = Windows.RegQueryValueExW(
                        hKey,
                        pValueName,
                        null,
                        &pendingFileRenameOperationsType,
                        null,
                        &pendingFileRenameOperationsBufferSize);
                }

                if (hr != 0 && hr != Windows.ERROR_MORE_DATA)
                {
                    return false;
                }

                // REG_MULTI_SZ
                if (pendingFileRenameOperationsType != 7)
                {
                    return false;
                }

                // Sized in bytes from the first query; the second query reads into this buffer and
                // updates the size to the bytes actually returned.
                using var buf = NativeAlloc<char>.AllocFromMinByteSize((nuint)pendingFileRenameOperationsBufferSize, true);

                fixed (char* pValueName = "PendingFileRenameOperations")
                {
                    hr = Windows.RegQueryValueExW(
                        hKey,
                        pValueName,
                        null,
                        &pendingFileRenameOperationsType, 
                        (byte*)(void*)buf,
                        &pendingFileRenameOperationsBufferSize);
                }

                // The value can change between the two queries; any failure here is treated as no
                // pending reboot.
                if (hr != 0)
                {
                    return false;
                }

                // This is a REG_MULTI_SZ type value -
                // refer to https://technet.microsoft.com/en-us/library/cc976779.aspx
                //
                // If the value contains an entry that can be interpreted as "!", that indicates that
                // OS should perform a reboot.

                bool startOfString = true;

                // i counts bytes while buf is indexed in chars, so buf[i / 2] reads a 2-byte
                // UTF-16 unit. For example, 12 bytes are 6 chars.
                for (uint i = 0; i < pendingFileRenameOperationsBufferSize;) // i is incremented inside loop
                {
                    // startOfString is true at offset 0 and after each NUL, so only a '!' in the
                    // first position of an entry counts.
                    switch (buf[i / 2])
                    {
                        case '\0':
                            // At the end of a string, reset "startOfString"
                            startOfString = true;
                            i += 2;
                            break;
                        case '!':
                            if (startOfString)
                            {
                                // Reboot required!
                                return true;
                            }

                            startOfString = false;
                            i += 2;
                            break;
                        default:
                            startOfString = false;
                            i += 2;
                            break;
                    }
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

        /// <summary>
        /// Returns true when the RebootRequired key exists and holds at least one value; the key's
        /// presence alone is not enough.
        /// </summary>
        private static unsafe bool IsWindowsUpdateRebootRequired(bool checkWow64Key)
        {
            HKEY hKey = default;
            char* subKeyBuf = null;

            try
            {
                uint samDesired = (uint)Windows.KEY_READ;

                if (checkWow64Key)
                {
                    samDesired |= (uint)Windows.KEY_WOW64_64KEY;
                }

                int hr;

                fixed (char* pSubKey = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\WindowsUpdate\\Auto Update\\RebootRequired")
                {
                    hr = Windows.RegOpenKeyExW(
                        HKEY.HKEY_LOCAL_MACHINE,
                        pSubKey,
                        0,
                        samDesired,
                        &hKey);
                }

                // If we failed to access the key, we can conclude that a reboot is likely not required
                if (hr != 0 ||
                    hKey == default)
                {
                    return false;
                }

                // Only whether value 0 exists matters; the name written into subKeyBuf is never
                // read.
                uint subKeyBufCharCount = 64;
                subKeyBuf = (char*)Marshal.AllocHGlobal((int)subKeyBufCharCount * sizeof(char));
                uint outKeyBufByteSize = 0;

                hr = Windows.RegEnumValueW(
                    hKey,
                    0,
                    subKeyBuf,
                    &subKeyBufCharCount,
                    null,
                    null,
                    null,
                    &outKeyBufByteSize);

                switch (hr)
                {
                    // At least one subkey was found - reboot required
                    case 0:
                        return true;
                    // "There are no more data values to return" - no reboot required
                    case 259:
                        return false;
                    // unknown
                    default:
                        return false;
                }
            }
            finally
            {
                // Freed before the key is closed, on every path, including when the open fails and
                // the buffer is still null.
                if (subKeyBuf != null)
                {
                    Marshal.FreeHGlobal((IntPtr)subKeyBuf);
                    subKeyBuf = null;
                }

                if (hKey != HKEY.NULL)
                {
                    _ = Windows.RegCloseKey(hKey);
                    hKey = HKEY.NULL;
                }
            }
        }

        /// <summary>
        /// Returns true when the UpdateExeVolatile key has a Flags value that reads as nonzero.
        /// </summary>
        private static unsafe bool IsMicrosoftUpdateRebootRequired(bool checkWow64Key)
        {
            HKEY hKey = default;

            try
            {
                uint samDesired = (uint)Windows.KEY_READ;

                if (checkWow64Key)
                {
                    samDesired |= (uint)Windows.KEY_WOW64_64KEY;
                }

                int hr;

                fixed (char* pSubKey = "SOFTWARE\\Microsoft\\Updates\\UpdateExeVolatile")
                {
                    hr = Windows.RegOpenKeyExW(
                        HKEY.HKEY_LOCAL_MACHINE,
                        pSubKey,
                        0,
                        samDesired,
                        &hKey);
                }

                // If we failed to access the key, we can conclude that a reboot is likely not required
                if (hr != 0 ||
                    hKey == default)
                {
                    return false;
                }

                // Flags is read as a 4-byte DWORD into a local; its registry type is not requested
                // or checked.
                uint outBufSize = 4;
                uint flags = 0;

                fixed (char* pValueName = "Flags")
                {
                    hr = Windows.RegQueryValueExW(
                        hKey,
                        pValueName,
                        null,
                        null,
                        (byte*)&flags,
                        &outBufSize);
                }

                // A failed query leaves flags at 0, so both a missing value and a zero value give
                // false.
                if (hr == 0 && flags != 0)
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
}
