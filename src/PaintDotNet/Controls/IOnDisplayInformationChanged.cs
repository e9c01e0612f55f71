namespace PaintDotNet.Controls;

/// <summary>
/// A control or dialog section that shows or renders for the display it is on, and so must be told
/// when the information about that display (which monitor, its colour profile, its advanced colour
/// state) may have changed, for example after its window moved to another monitor.
/// </summary>
internal interface IOnDisplayInformationChanged
{
    void OnDisplayInformationChanged();
}
