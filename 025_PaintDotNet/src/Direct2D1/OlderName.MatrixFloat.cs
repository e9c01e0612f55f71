// The older name, in the code written against part 025's generation of the wrappers, of the
// same thing as the fuller type of the newer generation; it is pointed at that type rather than
// written a second time.
// DWRITE_MATRIX: a 2D affine transform of six floats.
global using MatrixFloat = PaintDotNet.Rendering.Matrix3x2Float;
