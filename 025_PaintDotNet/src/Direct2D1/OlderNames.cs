// Older names of the Direct2D and DirectWrite types that the code written against part 025's
// generation of the wrappers still uses. Each names the same thing as the fuller type of the newer
// generation (part 003), so it is pointed at that type rather than written a second time.

// D2D1_GRADIENT_STOP: a position and a colour.
global using GradientStopFloat = PaintDotNet.Direct2D1.GradientStop;

// D2D1_BITMAP_PROPERTIES1: pixel format, DPI, bitmap options and colour context. Part 003's
// BitmapProperties carries all four.
global using BitmapProperties1 = PaintDotNet.Direct2D1.BitmapProperties;

// IDWriteRenderingParams: gamma, contrast, ClearType level, pixel geometry, rendering mode.
global using ITextRenderingParams = PaintDotNet.DirectWrite.ITextRenderingParameters;

// D2D1_LAYER_PARAMETERS1: part 003's LayerParameters has the opacity brush as a device brush and
// the version-1 layer options.
global using LayerParameters1 = PaintDotNet.Direct2D1.LayerParameters;

// D2D1_DRAWING_STATE_DESCRIPTION1: part 003's DrawingStateDescription carries the primitive blend
// and the unit mode.
global using DrawingStateDescription1 = PaintDotNet.Direct2D1.DrawingStateDescription;

// D2D1_STROKE_STYLE_PROPERTIES1: StrokeStyleProperties carries the stroke transform type.
global using StrokeStyleProperties1 = PaintDotNet.Direct2D1.StrokeStyleProperties;

// ID2D1BitmapBrush1: part 003's IBitmapBrush has the version-1 interpolation mode.
global using IBitmapBrush1 = PaintDotNet.Direct2D1.IBitmapBrush;
