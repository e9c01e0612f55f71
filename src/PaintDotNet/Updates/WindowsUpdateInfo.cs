/*
 * Reports whether Windows has a reboot pending by probing three registry locations under
 * HKEY_LOCAL_MACHINE with raw Win32 registry calls. The public property runs each private check
 * twice, once in the process's default registry view and once forced to the 64-bit view, and ORs
 * the six results. Each check opens its key for reading and reads one value or enumerates one
 * entry. Any open or query failure becomes false, and each check releases its key, plus any native
 * buffer, in a finally block.
 */
using PaintDotNet.Interop;
using System;
using System.Runtime.InteropServices;

#nullable enable
#pragma warning disable CA1416 // This call is unsupported on: 'maccatalyst', 'ios', 'tvos'

namespace PaintDotNet.Updates
{
    internal static class WindowsUpdateInfo
    {
        /// <summary>
        /// True when any of the six probes reports a pending reboot, and false when none do,
        /// including when every key is missing or unreadable.
        /// </summary>
        public static bool IsUpdateRebootPending
        {
            get
            {
                // The collection expression calls all six probes before any result is looked at,
                // so every probe runs on each read even when an earlier one already found a
                // pending reboot.
                bool[] registryChecks =
                [
                    IsSessionManagerRebootRequired(false),
                    IsWindowsUpdateRebootRequired(false),
                    IsMicrosoftUpdateRebootRequired(false),
                    IsSessionManagerRebootRequired(true),
                    IsWindowsUpdateRebootRequired(true),
                    IsMicrosoftUpdateRebootRequired(true),
                ];

                // OR all the elements in registryChecks
                bool isRebootRequired = false;
                foreach (bool b in registryChecks)
                {
                    isRebootRequired |= b;
                }

                return isRebootRequired;
            }
        }

        /// <summary>
        /// Returns true only when PendingFileRenameOperations is a REG_MULTI_SZ in which at least
        /// one string starts with '!'; any other type, a missing value or a failed read gives
        /// false.
        /// </summary>
        private static unsafe bool IsSessionManagerRebootRequired(bool checkWow64Key)
        {
            TerraFX.Interop.Windows.HKEY key = TerraFX.Interop.Windows.HKEY.NULL;

            try
            {
                uint regSam = TerraFX.Interop.Windows.Windows.KEY_READ;

                // True adds KEY_WOW64_64KEY to force the 64-bit view; false opens the view that
                // matches the process.
                if (checkWow64Key)
                {
                    regSam |= TerraFX.Interop.Windows.Windows.KEY_WOW64_64KEY;
                }

                int status;

                fixed (char* sessionManagerKeyNamePtr = "SYSTEM\\CurrentControlSet\\Control\\Session Manager")
                {
                    status = TerraFX.Interop.Windows.Windows.RegOpenKeyExW(
                        TerraFX.Interop.Windows.HKEY.HKEY_LOCAL_MACHINE,
                        sessionManagerKeyNamePtr,
                        0,
                        regSam,
                        &key);
                }

                // A missing or unopenable key counts as no pending reboot, and key stays NULL so
                // the finally block closes nothing.
                if (status != TerraFX.Interop.Windows.Windows.ERROR_SUCCESS || key == TerraFX.Interop.Windows.HKEY.NULL)
                {
                    return false;
                }

                // The first query passes no data buffer, so it only learns the value's type and
                // its size in bytes, which replaces the initial four.
                uint pendingFileRenameOperationsValueType = 0;
                uint pendingFileRenameOperationsValueByteLength = sizeof(uint);

                fixed (char* pendingFileRenameOperationsPtr = "PendingFileRenameOperations")
                {
                    status = TerraFX.Interop.Windows.Windows.RegQueryValueExW(
                        key,
                        pendingFileRenameOperationsPtr,
                        null,
                        &pendingFileRenameOperationsValueType,
                        null,
                        &pendingFileRenameOperationsValueByteLength);
                }

                // Both ERROR_SUCCESS and ERROR_MORE_DATA are taken as a completed size probe; any
                // other status gives false.
                switch (status)
                {
                    case TerraFX.Interop.Windows.Windows.ERROR_SUCCESS:
                    case TerraFX.Interop.Windows.Windows.ERROR_MORE_DATA:
                        if (pendingFileRenameOperationsValueType != TerraFX.Interop.Windows.Windows.REG_MULTI_SZ)
                        {
                            return false;
                        }

                        // The buffer is sized from the probed byte length, and the using block
                        // releases it on every return below.
                        using (NativeAlloc<char> pendingFileRenameOperationsList = NativeAlloc<char>.AllocFromMinByteSize(pendingFileRenameOperationsValueByteLength, true))
                        {
                            fixed (char* pendingFileRenameOperationsPtr = "PendingFileRenameOperations")
                            {
                                // This read fills the buffer and rewrites the byte length with the
                                // bytes actually stored, which bounds the scan below; a failure
                                // returns false without retrying.
                                status = TerraFX.Interop.Windows.Windows.RegQueryValueExW(
                                    key,
                                    pendingFileRenameOperationsPtr,
                                    null,
                                    &pendingFileRenameOperationsValueType,
                                    (byte*)(void*)pendingFileRenameOperationsList,
                                    &pendingFileRenameOperationsValueByteLength);
                            }

                            if (status != TerraFX.Interop.Windows.Windows.ERROR_SUCCESS)
                            {
                                return false;
                            }

                            // The flag is false at the buffer start and after each null and true
                            // inside a string, so '!' matches only as a string's first character.
                            // For "A\0!B\0\0" the 'A' sets the flag, the null clears it and the
                            // '!' returns true; in "A!\0\0" the '!' follows 'A' and is skipped.
                            uint pendingFileRenameLength = 0;
                            bool lastCharWasNull = false;

                            while (pendingFileRenameLength < pendingFileRenameOperationsValueByteLength)
                            {
                                // The counter steps through bytes, so dividing by the two-byte
                                // char size gives the index of the current character.
                                char c = pendingFileRenameOperationsList[pendingFileRenameLength / sizeof(char)];

                                switch (c)
                                {
                                    case '\0':
                                        lastCharWasNull = false;
                                        break;

                                    // A '!' inside a string leaves the flag set, so any later '!'
                                    // in that string is skipped too.
                                    case '!':
                                        if (!lastCharWasNull)
                                        {
                                            return true;
                                        }
                                        break;

                                    default:
                                        lastCharWasNull = true;
                                        break;
                                }

                                pendingFileRenameLength += sizeof(char);
                            }

                            return false;
                        }

                    default:
                        return false;
                }
            }
            finally
            {
                // Runs on every exit, including the early returns, and closes the key only if the
                // open succeeded.
                if (key != TerraFX.Interop.Windows.HKEY.NULL)
                {
                    _ = TerraFX.Interop.Windows.Windows.RegCloseKey(key);
                    key = TerraFX.Interop.Windows.HKEY.NULL;
                }
            }
        }

        /// <summary>
        /// Returns true when the Auto Update RebootRequired key opens and holds at least one value;
        /// only the existence of a first value matters, not its name or data.
        /// </summary>
        private static unsafe bool IsWindowsUpdateRebootRequired(bool checkWow64Key)
        {
            TerraFX.Interop.Windows.HKEY key = TerraFX.Interop.Windows.HKEY.NULL;
            char* subKeyNamesBuffer = null;

            try
            {
                uint regSam = TerraFX.Interop.Windows.Windows.KEY_READ;

                if (checkWow64Key)
                {
                    regSam |= TerraFX.Interop.Windows.Windows.KEY_WOW64_64KEY;
                }

                int status;

                fixed (char* windowsUpdateRebootRequiredKeyNamePtr = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\WindowsUpdate\\Auto Update\\RebootRequired")
                {
                    status = TerraFX.Interop.Windows.Windows.RegOpenKeyExW(
                        TerraFX.Interop.Windows.HKEY.HKEY_LOCAL_MACHINE,
                        windowsUpdateRebootRequiredKeyNamePtr,
                        0,
                        regSam,
                        &key);
                }

                if (status != TerraFX.Interop.Windows.Windows.ERROR_SUCCESS || key == TerraFX.Interop.Windows.HKEY.NULL)
                {
                    return false;
                }

                // The buffer only receives the first value's name, which is never read afterwards;
                // its capacity is 64 characters.
                const int MaxSubKeyNameLengthChars = 64;
                uint subKeyNamesBufferLengthChars = MaxSubKeyNameLengthChars;
                subKeyNamesBuffer = (char*)Marshal.AllocHGlobal((int)subKeyNamesBufferLengthChars * sizeof(char));

                uint subKeyCount = 0;

                // Index 0 asks for the key's first value; with no data buffer passed, the last
                // argument just receives that value's data size.
                status = TerraFX.Interop.Windows.Windows.RegEnumValueW(key, 0, subKeyNamesBuffer, &subKeyNamesBufferLengthChars, null, null, null, &subKeyCount);

                // ERROR_NO_MORE_ITEMS means the key has no values and gives false; other failures,
                // such as ERROR_MORE_DATA when the first name does not fit 64 characters, also
                // give false.
                switch (status)
                {
                    case TerraFX.Interop.Windows.Windows.ERROR_NO_MORE_ITEMS:
                        return false;

                    case TerraFX.Interop.Windows.Windows.ERROR_SUCCESS:
                        return true;

                    default:
                        return false;
                }
            }
            finally
            {
                // The buffer is allocated only after the key opens, so an early return leaves it
                // null and this free is skipped.
                if (subKeyNamesBuffer != (char*)nint.Zero)
                {
                    Marshal.FreeHGlobal((nint)subKeyNamesBuffer);
                    subKeyNamesBuffer = null;
                }

                if (key != TerraFX.Interop.Windows.HKEY.NULL)
                {
                    _ = TerraFX.Interop.Windows.Windows.RegCloseKey(key);
                    key = TerraFX.Interop.Windows.HKEY.NULL;
                }
            }
        }

        /// <summary>
        /// Returns true when the Flags value under UpdateExeVolatile reads into four bytes as a
        /// nonzero number; the value's registry type is not checked.
        /// </summary>
        private static unsafe bool IsMicrosoftUpdateRebootRequired(bool checkWow64Key)
        {
            TerraFX.Interop.Windows.HKEY key = TerraFX.Interop.Windows.HKEY.NULL;

            try
            {
                uint regSam = TerraFX.Interop.Windows.Windows.KEY_READ;

                if (checkWow64Key)
                {
                    regSam |= TerraFX.Interop.Windows.Windows.KEY_WOW64_64KEY;
                }

                int status;

                fixed (char* microsoftUpdateExeVolatileKey = "SOFTWARE\\Microsoft\\Updates\\UpdateExeVolatile")
                {
                    status = TerraFX.Interop.Windows.Windows.RegOpenKeyExW(
                        TerraFX.Interop.Windows.HKEY.HKEY_LOCAL_MACHINE,
                        microsoftUpdateExeVolatileKey,
                        0,
                        regSam,
                        &key);
                }

                if (status != TerraFX.Interop.Windows.Windows.ERROR_SUCCESS || key == TerraFX.Interop.Windows.HKEY.NULL)
                {
                    return false;
                }

                uint dataType = 0;
                // Reads are capped at four bytes, so a Flags value stored with more bytes fails
                // with ERROR_MORE_DATA and the method returns false.
                uint dataByteLength = 4;
                uint data = 0;

                fixed (char* microsoftUpdateExeVolatileKeyName = "Flags")
                {
                    status = TerraFX.Interop.Windows.Windows.RegQueryValueExW(
                        key,
                        microsoftUpdateExeVolatileKeyName,
                        null,
                        &dataType,
                        (byte*)&data,
                        &dataByteLength);
                }

                // Any nonzero Flags counts as a pending reboot; zero, a missing value or a failed
                // read gives false.
                if (status == TerraFX.Interop.Windows.Windows.ERROR_SUCCESS && data != 0)
                {
                    return true;
                }

                return false;
            }
            finally
            {
                // Closes the key on every exit once it was opened, including the early return
                // after a failed open.
                if (key != TerraFX.Interop.Windows.HKEY.NULL)
                {
                    _ = TerraFX.Interop.Windows.Windows.RegCloseKey(key);
                    key = TerraFX.Interop.Windows.HKEY.NULL;
                }
            }
        }
    }
}
