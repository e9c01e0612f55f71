global using PointDescriptionFloat = PaintDotNet.Direct2D1.PathPointDescription; // D2D1_POINT_DESCRIPTION: a point on a path, its unit tangent, and the segment and figure it lies in
