using System.Collections.Generic;
using System.Drawing;

namespace PaintDotNet.Drawing;

/// <summary>
/// GDI+ solid brushes and pens, one per colour (and pen width), kept for reuse by the painting
/// code of one thread: GDI+ objects may not be shared between threads, so each thread has its
/// own cache (ThreadInstance). The objects handed out belong to the cache; callers must not
/// dispose them.
/// </summary>
internal sealed class PenBrushCache
{
    [ThreadStatic]
    private static PenBrushCache? threadInstance;

    public static PenBrushCache ThreadInstance => threadInstance ??= new PenBrushCache();

    private readonly Dictionary<Color, SolidBrush> solidBrushes = new();
    private readonly Dictionary<(Color Color, float Width), Pen> pens = new();

    private PenBrushCache()
    {
    }

    public SolidBrush GetSolidBrush(Color color)
    {
        if (!this.solidBrushes.TryGetValue(color, out SolidBrush? brush))
        {
            brush = new SolidBrush(color);
            this.solidBrushes.Add(color, brush);
        }

        return brush;
    }

    public Pen GetPen(Color color)
    {
        return GetPen(color, 1.0f);
    }

    public Pen GetPen(Color color, float width)
    {
        if (!this.pens.TryGetValue((color, width), out Pen? pen))
        {
            pen = new Pen(color, width);
            this.pens.Add((color, width), pen);
        }

        return pen;
    }
}
