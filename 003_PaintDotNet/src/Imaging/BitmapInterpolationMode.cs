namespace PaintDotNet.Imaging
{
    /// <summary>
    /// The sampling used when a bitmap is scaled; the values are those of
    /// <c>WICBitmapInterpolationMode</c>. Direct2D's bitmap drawing knows only
    /// <see cref="NearestNeighbor"/> and <see cref="Linear"/> (the same values in
    /// <c>D2D1_BITMAP_INTERPOLATION_MODE</c>).
    /// </summary>
    public enum BitmapInterpolationMode
    {
        NearestNeighbor = 0,
        Linear = 1,
        Cubic = 2,

        /// <summary>
        /// Averages the source pixels under each destination pixel; suited to downscaling.
        /// </summary>
        Fant = 3,
        HighQualityCubic = 4,
    }
}
