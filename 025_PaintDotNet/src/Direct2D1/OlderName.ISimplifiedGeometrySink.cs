// The older name, in the code written against part 025's generation of the wrappers, of the
// same thing as the fuller type of the newer generation; it is pointed at that type rather than
// written a second time.
// ID2D1SimplifiedGeometrySink: figures of lines and beziers, as the older PaintDotNet.Direct2D wrappers name it.
global using ISimplifiedGeometrySink = PaintDotNet.Direct2D1.ISimplifiedGeometrySink;
