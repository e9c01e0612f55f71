// The older name, in the code written against part 025's generation of the wrappers, of the
// same thing as the fuller type of the newer generation; it is pointed at that type rather than
// written a second time.
// The point at a length along a geometry and the unit tangent there, which ID2D1Geometry::ComputePointAtLength returns.
global using PointAndTangentFloat = PaintDotNet.Rendering.Point2AndTangentFloat;
