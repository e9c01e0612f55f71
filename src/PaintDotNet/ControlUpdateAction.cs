namespace PaintDotNet;

/// <summary>
/// What ControlExtensions.QueueUpdate does to a control on its next update tick; the values are
/// bits and combine.
/// </summary>
[Flags]
public enum ControlUpdateAction
{
    None = 0,

    /// <summary>
    /// Marks the control for repainting.
    /// </summary>
    Invalidate = 1,

    /// <summary>
    /// Invalidation also marks the control's children.
    /// </summary>
    InvalidateWithChildren = 2,

    /// <summary>
    /// Paints what is marked, at once.
    /// </summary>
    Update = 4,

    /// <summary>
    /// The control's layout is to be done again.
    /// </summary>
    Layout = 8,

    All = Invalidate | InvalidateWithChildren | Update | Layout
}
