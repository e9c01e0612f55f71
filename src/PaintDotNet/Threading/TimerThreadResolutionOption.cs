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

        // The names that the animation timer and the control update timer use.
        System = NeverHighResolution,
        Precise = AlwaysHighResolution,
    }
}
