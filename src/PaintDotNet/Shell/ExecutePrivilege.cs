namespace PaintDotNet.Shell
{
    /// <summary>
    /// Determines whether a requested process is executed with the "run as administrator" privilege.
    /// </summary>
    internal enum ExecutePrivilege
    {
        /// <summary>
        /// The privilege to use when running the process is taken from the target executable's embedded manifest (if it has one).
        /// </summary>
        AsInvokerOrAsManifest,

        /// <summary>
        /// If Paint.NET is not already running as administrator, the process will be executed with UAC's elevation prompt.
        /// If the user cancels UAC's elevation prompt then the process will not be executed and the ExecuteFile()
        /// method will return false, and GetLastError will be set with Win32ErrorCode.Cancelled.
        /// </summary>
        RequireAdmin,

        /// <summary>
        /// The process will be executed with the "run as administrator" privilege only if that level is not already being used.
        /// (ie, if Paint.NET is running as "administrator" already, then the new process will too).
        /// </summary>
        RequireNonAdminIfPossible
    }
}
