global using MatrixFloat = PaintDotNet.Rendering.Matrix3x2Float; // DWRITE_MATRIX: a 2D affine transform of six floats
