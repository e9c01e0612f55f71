namespace PaintDotNet.Threading
{
    internal enum TimerThreadResolutionOption
    {
        /// <summary>
        /// Selects when the timer runs at high resolution.
        /// </summary>
        NeverHighResolution,
        AlwaysHighResolution,
        HighResolutionWhenEnabled,
    }
}
