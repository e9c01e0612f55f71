// The older name, in the code written against part 025's generation of the wrappers, of the
// same thing as the fuller type of the newer generation; it is pointed at that type rather than
// written a second time.
// D2D1_BRUSH_PROPERTIES: opacity and transform, as the older PaintDotNet.Direct2D wrappers name it.
global using BrushProperties = PaintDotNet.Direct2D1.BrushProperties;
