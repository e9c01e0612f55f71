global using BrushProperties = PaintDotNet.Direct2D1.BrushProperties; // D2D1_BRUSH_PROPERTIES: opacity and transform, as the older PaintDotNet.Direct2D wrappers name it
