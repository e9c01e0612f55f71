namespace PaintDotNet.Tools.Controls;

/// <summary>
/// The device through which a <see cref="TransformEditingAgent"/> edits a transform.
/// </summary>
internal enum TransformEditingDevice
{
    Mouse,
    Keyboard
}
