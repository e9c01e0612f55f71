namespace PaintDotNet.Direct2D1;

partial struct BlendDescription
{
    /// <summary>
    /// The counterpart that C# requires beside operator ==: the negation of it.
    /// </summary>
    public static bool operator !=(in BlendDescription a, in BlendDescription b) => !(a == b);
}
