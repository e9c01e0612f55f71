namespace PaintDotNet.Numerics;

/// <summary>
/// The index of a channel within a four-channel pixel or vector. Channel W is the alpha channel
/// of the color layouts, so <see cref="A"/> names the same index.
/// </summary>
public enum ChannelIndex
{
    X = 0,
    Y = 1,
    Z = 2,
    W = 3,
    A = W
}
