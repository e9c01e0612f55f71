namespace PaintDotNet.Taskbar
{
    /// <summary>
    /// The values are distinct bits, but the enum has no Flags attribute. Pass exactly one state to
    /// SetProgressState.
    /// </summary>
    internal enum TaskbarProgressState
    {
        /// <summary>No progress is displayed.</summary>
        NoProgress = 0,
        /// <summary>
        /// Indeterminate progress.
        /// The taskbar button blinks between the <see cref="Normal"/> and <see cref="NoProgress"/> states.
        /// </summary>
        Indeterminate = 0x1,
        /// <summary>
        /// Normal progress.
        /// Display the progress created using <see cref="ITaskbarList.SetProgressValue"/>.
        /// </summary>
        Normal = 0x2,
        /// <summary>
        /// An error occurred.
        /// Display the progress bar as red to indicate the error. The state is sticky;
        /// the progress value from the last call to <see cref="ITaskbarList.SetProgressValue"/> is displayed.
        /// </summary>
        Error = 0x4,
        /// <summary>
        /// The operation is paused.
        /// Display the progress bar as yellow to indicate the pause. The state is sticky; the progress value
        /// from the last call to <see cref="ITaskbarList.SetProgressValue"/> is displayed.
        /// </summary>
        Paused = 0x8
    }
}
