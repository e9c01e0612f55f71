/*
 * Starts the system shutdown action chosen by shutdownType through ExitWindowsEx, after enabling
 * SeShutdownPrivilege on the process token. Initiate first validates the shutdown type and the
 * major reason. It then opens the token, looks up the privilege's LUID, enables it with
 * AdjustTokenPrivileges, and finally calls ExitWindowsEx. Any failing step throws an exception
 * built from the last system error, and the token handle is closed in every case.
 */
using System;
using System.Runtime.InteropServices;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Runtime;

internal static class Shutdown
{
    /// <inheritdoc cref="ExitWindowsEx"/>
    public static unsafe void Initiate(ShutdownType shutdownType, ShutdownReasonMajor reasonMajor, ShutdownReasonMinor reasonMinor)
    {
        // Rejects values outside the enum's named members, because the value is passed straight
        // into the ExitWindowsEx flags.
        if (!Enum.IsDefined(shutdownType))
        {
            throw ExceptionUtil.InvalidEnumArgumentException(shutdownType, nameof(shutdownType));
        }

        if (!Enum.IsDefined(reasonMajor))
        {
            throw ExceptionUtil.InvalidEnumArgumentException(reasonMajor, nameof(reasonMajor));
        }

        // To shut down the system, the calling process must have the SE_SHUTDOWN_NAME privilege.
        // For more information, see AdjustTokenPrivileges.

        // https://learn.microsoft.com/en-us/windows/win32/api/winuser/nf-winuser-exitwindowsex#remarks

        bool success = true;

        // We have to open a handle to the token for our process in order to adjust its privileges,
        // see https://learn.microsoft.com/en-us/windows/win32/secauthz/enabling-and-disabling-privileges-in-c--
        // for more information on how to adjust token privileges

        HANDLE hProcessToken = HANDLE.NULL;

        try
        {
            // GetCurrentProcess returns a pseudo-handle that needs no closing; only the token
            // opened from it is closed in the finally block.
            HANDLE hProcess = GetCurrentProcess();
            // TOKEN_ADJUST_PRIVILEGES is needed for AdjustTokenPrivileges, and TOKEN_QUERY lets
            // that call report the previous state.
            success = OpenProcessToken(
                hProcess,
                TOKEN_ADJUST_PRIVILEGES | TOKEN_QUERY,
                &hProcessToken);

            if (!success)
            {
                int err = Marshal.GetLastSystemError();
                throw WindowsUtil.CreateExceptionForError(err, nameof(OpenProcessToken), success);
            }

            // https://learn.microsoft.com/en-us/windows/win32/api/winuser/nf-winuser-exitwindowsex
            // https://learn.microsoft.com/en-us/windows/win32/shutdown/shutdown-reason-codes#reason-code-properties

            TOKEN_PRIVILEGES privileges = default;

            // https://learn.microsoft.com/en-us/windows/win32/api/winuser/nf-winuser-exitwindowsex#privileges
            fixed (char* pszPrivilegeName = "SeShutdownPrivilege")

            // https://learn.microsoft.com/en-us/windows/win32/api/winbase/nf-winbase-lookupprivilegevaluew#remarks
            // https://learn.microsoft.com/en-us/windows/win32/api/winnt/ns-winnt-luid
            fixed (LUID* LocallyUniqueIdentifierIgnored = &privileges.Privileges[0].Luid)
            {
                // A null system name looks the privilege up on the local machine, and the LUID is
                // written straight into the first privilege entry.
                success = LookupPrivilegeValueW(null, pszPrivilegeName, LocallyUniqueIdentifierIgnored);

                if (!success)
                {
                    int err = Marshal.GetLastSystemError();
                    throw WindowsUtil.CreateExceptionForError(err, nameof(LookupPrivilegeValueW), success);
                }
            }

            // A single entry, marked enabled, tells AdjustTokenPrivileges to turn on only that
            // privilege.
            privileges.PrivilegeCount = 1u;

            // https://learn.microsoft.com/en-us/windows/win32/api/winnt/ns-winnt-luid_and_attributes
            // https://learn.microsoft.com/en-us/windows/win32/api/winbase/nf-winbase-lookupprivilegevaluea#remarks
            // https://learn.microsoft.com/en-us/windows/win32/api/winnt/ns-winnt-token_privileges
            privileges.Privileges[0].Attributes = (uint)SE_PRIVILEGE_ENABLED;

            // Receives the privilege's prior state, while the length below receives the size
            // Windows reports for it.
            TOKEN_PRIVILEGES tokenPrivilegesPrevious;
            tokenPrivilegesPrevious = default;

            uint previousPrivilegesLength = 0u;

            // The buffer length covers one TOKEN_PRIVILEGES, which holds the single entry being
            // requested.
            success = AdjustTokenPrivileges(
                hProcessToken,
                default,
                &privileges,
                (uint)sizeof(TOKEN_PRIVILEGES),
                &tokenPrivilegesPrevious,
                &previousPrivilegesLength);

            if (!success)
            {
                int err = Marshal.GetLastSystemError();
                throw WindowsUtil.CreateExceptionForError(err, nameof(AdjustTokenPrivileges), success);
            }

            // https://learn.microsoft.com/en-us/windows/win32/api/winuser/nf-winuser-exitwindowsex#uflags

            uint uFlags = (uint)shutdownType;
            // The shutdownType value is passed unchanged as uFlags, so its numbers must match the
            // ExitWindowsEx flags. Major reason codes sit in the high word and minor codes in the
            // low word, so ORing them keeps both; for example, 0x00040000 | 0x00000001 gives
            // 0x00040001.
            uint dwReason = (uint)reasonMajor
                          | (uint)reasonMinor;

            // On success the call only starts the shutdown and then returns; it does not wait for
            // the shutdown to finish.
            success = ExitWindowsEx(uFlags, dwReason);

            if (!success)
            {
                int err = Marshal.GetLastSystemError();
                throw WindowsUtil.CreateExceptionForError(err, nameof(ExitWindowsEx), success);
            }
        }
        finally
        {
            // The handle stays NULL if OpenProcessToken failed, so only a token that was opened
            // gets closed, and it is reset to NULL afterwards.
            if (hProcessToken != HANDLE.NULL)
            {
                CloseHandle(hProcessToken);
                hProcessToken = HANDLE.NULL;
            }
        }
    }
}
