/*
 * Cloneable two-dimensional grid of bits that can be read and written per pixel, filled whole or
 * by rectangle, and inverted. Rows are exposed both as bit spans and as spans of uint segments.
 * Get, Set and both row accessors each have an Unchecked twin.
 */
namespace PaintDotNet.Rendering
{
    internal interface IBitSurface
        : ICloneable
    {
        int Width { get; }
        int Height { get; }
        bool this[int x, int y] { get; set; }
        void Fill(bool newValue);
        void Fill(RectInt32 rect, bool newValue);
        bool Get(int x, int y);
        bool GetUnchecked(int x, int y);
        BitSpan GetRowSpan(int y);
        BitSpan GetRowSpanUnchecked(int y);
        Span<uint> GetRowSegmentsSpan(int y);
        Span<uint> GetRowSegmentsSpanUnchecked(int y);
        void Set(int x, int y, bool newValue);
        void SetUnchecked(int x, int y, bool newValue);
        void Invert();
    }
}
