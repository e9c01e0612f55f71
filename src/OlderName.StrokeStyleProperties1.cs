global using StrokeStyleProperties1 = PaintDotNet.Direct2D1.StrokeStyleProperties; // D2D1_STROKE_STYLE_PROPERTIES1: StrokeStyleProperties carries the stroke transform type
