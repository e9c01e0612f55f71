// The older name, in the code written against part 025's generation of the wrappers, of the
// same thing as the fuller type of the newer generation; it is pointed at that type rather than
// written a second time.
// D2D1_POINT_DESCRIPTION: a point on a path, its unit tangent, and the segment and figure it lies in.
global using PointDescriptionFloat = PaintDotNet.Direct2D1.PathPointDescription;
