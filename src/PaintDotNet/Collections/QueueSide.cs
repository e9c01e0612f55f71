namespace PaintDotNet.Collections;

/// <summary>
/// An end of a double-ended queue. Items are added at the back and taken from the front, so
/// <see cref="Add"/> and <see cref="Take"/> name the same ends by their role: an item put on the
/// Take side is taken before everything already queued.
/// </summary>
public enum QueueSide
{
    Back = 0,
    Front = 1,
    Add = Back,
    Take = Front,
}
