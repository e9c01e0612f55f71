namespace PaintDotNet.Tools.Controls;

/// <summary>
/// What an edit of a transform does: nothing yet (None), moves the content (Translate), turns it
/// (Rotate), scales it from a handle (Scale), moves the anchor it turns about (MoveRotationAnchor),
/// or something the tool does itself (Custom).
/// </summary>
internal enum TransformEditingMode
{
    None = 0,
    Translate,
    Rotate,
    Scale,
    MoveRotationAnchor,
    Custom
}
