namespace PaintDotNet.Shell
{
    /// <summary>
    /// Specifies what <see cref="Executable.ExecuteFile(string, string, string, ExecuteWaitType, ExecutePrivilege, bool)"/> functions do.
    /// </summary>
    internal enum ExecuteWaitType
    {
        /// <summary>
        /// The function should return immediately and not wait for the process to exit.
        /// </summary>
        ReturnImmediately,

        /// <summary>
        /// The function should wait for the process to exit before returning. This thread will block until then.
        /// </summary>
        WaitForExit
    }
}
