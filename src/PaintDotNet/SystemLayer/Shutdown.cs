/*
 * Asks Windows, through ExitWindowsEx, to shut down or end the session as the shutdown type
 * selects. Initiate checks the enum arguments, opens the current process token, enables the
 * shutdown privilege in it, and only then calls ExitWindowsEx. Each failing Win32 call becomes an
 * exception built from the last system error, and the token handle is closed in the finally block.
 */
using PaintDotNet.Interop;
using System;
using System.Runtime.InteropServices;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.SystemLayer;

internal static class Shutdown
{
    public static unsafe void Initiate(ShutdownType shutdownType, ShutdownReasonMajor reasonMajor, ShutdownReasonMinor reasonMinor)
    {
        if (!Enum.IsDefined(shutdownType))
        {
            throw ExceptionUtil.InvalidEnumArgumentException(shutdownType, nameof(shutdownType));
        }

        if (!Enum.IsDefined(reasonMajor))
        {
            throw ExceptionUtil.InvalidEnumArgumentException(reasonMajor, nameof(reasonMajor));
        }

        bool success = true;

        // GetCurrentProcess returns a pseudo-handle that needs no closing, so only the token
        // handle is released.
        HANDLE processHandle = GetCurrentProcess();
        HANDLE tokenHandle = HANDLE.NULL;

        try
        {
            // AdjustTokenPrivileges needs TOKEN_ADJUST_PRIVILEGES, and TOKEN_QUERY lets it report
            // the previous state.
            success = OpenProcessToken(processHandle, TOKEN_ADJUST_PRIVILEGES | TOKEN_QUERY, &tokenHandle);

            if (!success)
            {
                var lastError = WindowsUtil.CreateExceptionForError(Marshal.GetLastSystemError(), nameof(OpenProcessToken), success);
                throw lastError;
            }

            TOKEN_PRIVILEGES newState = default;
            // The struct holds one inline privilege entry, so the count is 1 and only index 0 is
            // filled.
            newState.PrivilegeCount = 1;
            newState.Privileges[0].Attributes = SE_PRIVILEGE_ENABLED;

            // Pinning keeps the string and the LUID field inside newState in place while the
            // native lookup writes into them.
            fixed (char* pPrivilegeName = SE_SHUTDOWN_NAME)
            fixed (LUID* pLuid = &newState.Privileges[0].Luid)
            {
                success = LookupPrivilegeValueW(null, pPrivilegeName, pLuid);

                if (!success)
                {
                    var lastError = WindowsUtil.CreateExceptionForError(Marshal.GetLastSystemError(), nameof(LookupPrivilegeValueW), success);
                    throw lastError;
                }
            }

            TOKEN_PRIVILEGES previousState = default;

            uint previousStateLength = 0;

            // Passing false leaves other privileges as they are, and the shutdown privilege's
            // earlier state goes into previousState.
            success = AdjustTokenPrivileges(
                tokenHandle,
                false,
                &newState,
                (uint)sizeof(TOKEN_PRIVILEGES),
                &previousState,
                &previousStateLength);

            if (!success)
            {
                var lastError = WindowsUtil.CreateExceptionForError(Marshal.GetLastSystemError(), nameof(AdjustTokenPrivileges), success);
                throw lastError;
            }

            uint uType = (uint)shutdownType;
            // ExitWindowsEx takes the major and minor reasons as one value, so they are combined
            // with a bitwise OR.
            uint uFlags = (uint)reasonMajor | (uint)reasonMinor;

            success = ExitWindowsEx(uType, uFlags);

            if (!success)
            {
                var lastError = WindowsUtil.CreateExceptionForError(Marshal.GetLastSystemError(), nameof(ExitWindowsEx), success);
                throw lastError;
            }
        }
        finally
        {
            if (tokenHandle != HANDLE.NULL)
            {
                _ = CloseHandle(tokenHandle);
                tokenHandle = HANDLE.NULL;
            }
        }
    }
}
