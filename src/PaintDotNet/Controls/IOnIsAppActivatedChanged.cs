namespace PaintDotNet.Controls;

/// <summary>
/// A control or dialog section that must be told when the application as a whole becomes active
/// (one of its windows gets the focus) or inactive (another application's window does).
/// </summary>
internal interface IOnIsAppActivatedChanged
{
    void OnIsAppActivatedChanged(bool isActive);
}
