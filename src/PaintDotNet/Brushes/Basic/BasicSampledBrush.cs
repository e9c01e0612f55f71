namespace PaintDotNet.Brushes.Basic
{
    /// <summary>
    /// A brush of the Basic category: a sampled brush that stamps one plain shape (circle,
    /// square) along the stroke, drawn by a <see cref="BasicSampledBrushRenderer"/>.
    /// </summary>
    internal abstract class BasicSampledBrush
        : SampledBrush
    {
        protected BasicSampledBrush(string displayName)
            : base(displayName, BrushCategory.Basic)
        {
        }
    }
}
