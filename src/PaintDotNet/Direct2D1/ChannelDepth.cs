namespace PaintDotNet.Direct2D1;

/// <summary>
/// Number of channels in a buffer or resource texture. The values equal Direct2D's
/// D2D1_CHANNEL_DEPTH, so the two convert by a cast; Default lets Direct2D choose from the inputs.
/// </summary>
public enum ChannelDepth
{
    Default = 0,
    One = 1,
    Four = 4,

    // Older names (the resource textures use them)
    X = One,
    RGBA = Four
}
