namespace PaintDotNet.Tools.Move;

/// <summary>
/// How the move tool resamples the pixels it moves, rotates or scales; each maps one-to-one onto
/// the affine transform effect's interpolation mode (MoveToolInterpolationModeExtensions).
/// </summary>
internal enum MoveToolInterpolationMode
{
    NearestNeighbor,
    NearestNeighborLinear,
    Linear,
    MultisampleLinear,
    Anisotropic,
    HighQualityCubic,
}
