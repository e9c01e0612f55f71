namespace PaintDotNet.Brushes
{
    /// <summary>
    /// Marks a brush that comes with the program (BuiltInBrushFactory makes it from its ID).
    /// </summary>
    internal interface IBuiltInBrush
    {
    }
}
