namespace PaintDotNet.Direct2D1;

public partial struct BitmapProperties
{
    /// <summary>
    /// The negation of the == operator, with the same field-by-field comparison.
    /// </summary>
    public static bool operator !=(in BitmapProperties a, in BitmapProperties b)
        => !(a == b);
}
