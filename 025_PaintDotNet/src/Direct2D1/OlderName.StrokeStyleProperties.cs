// The older name, in the code written against part 025's generation of the wrappers, of the
// same thing as the fuller type of the newer generation; it is pointed at that type rather than
// written a second time.
// D2D1_STROKE_STYLE_PROPERTIES: caps, join, miter limit, dash style and offset, as the older PaintDotNet.Direct2D wrappers name it.
global using StrokeStyleProperties = PaintDotNet.Direct2D1.StrokeStyleProperties;
