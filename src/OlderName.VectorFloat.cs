global using VectorFloat = PaintDotNet.Rendering.Vector2Float; // A pair of floats (as the DPI of a render target, or a D2D1_POINT_2F used as a direction)
