// The older name, in the code written against part 025's generation of the wrappers, of the
// same thing as the fuller type of the newer generation; it is pointed at that type rather than
// written a second time.
// ID2D1GeometryRealization: a geometry pre-tessellated for a device, as the older PaintDotNet.Direct2D wrappers name it.
global using IGeometryRealization = PaintDotNet.Direct2D1.IGeometryRealization;
