namespace PaintDotNet.Direct2D1.Effects.Generated;

/// <summary>
/// The property indices of Direct2D's cross-fade effect (D2D1_CROSSFADE_PROP): the weight of the
/// source image, input 1, is property 0. The values are indices, so they must not be renumbered.
/// </summary>
public enum CrossFadeProperty
{
    SourceWeight = 0,
}
