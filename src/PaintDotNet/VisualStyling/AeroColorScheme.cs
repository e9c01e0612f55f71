namespace PaintDotNet.VisualStyling
{
    // EnumBoss auto-generated code
    internal enum AeroColorScheme
        : int
    {
        /// <summary>
        /// Blue is zero, so an unset field reads as Blue.
        /// </summary>
        Blue = 0,
        Light = 1,
        Dark = 2,
        // The older name of the light scheme.
        Normal = Light,
    }
}
