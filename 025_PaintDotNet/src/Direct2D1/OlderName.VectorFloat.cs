// The older name, in the code written against part 025's generation of the wrappers, of the
// same thing as the fuller type of the newer generation; it is pointed at that type rather than
// written a second time.
// A pair of floats (as the DPI of a render target, or a D2D1_POINT_2F used as a direction).
global using VectorFloat = PaintDotNet.Rendering.Vector2Float;
