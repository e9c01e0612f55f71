namespace PaintDotNet.Display
{
    /// <summary>
    /// A display's advanced colour state: the kind it runs in now, and the platform API that told
    /// it. Two infos are equal when both are, so a display-information object raises its change
    /// event only when the state really changed.
    /// </summary>
    internal sealed record AdvancedColorInfo(
        AdvancedColorKind CurrentAdvancedColorKind,
        AdvancedColorInfoSource Source);
}
