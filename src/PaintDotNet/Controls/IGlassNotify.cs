namespace PaintDotNet.Controls;

/// <summary>
/// A control that looks different on the glass (the translucent frame extended into a window)
/// than off it; the window tells it where it stands.
/// </summary>
internal interface IGlassNotify
{
    void NotifyGlassSetting(bool isControlOnGlass);
}
