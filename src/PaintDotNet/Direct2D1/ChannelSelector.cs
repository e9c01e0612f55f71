namespace PaintDotNet.Direct2D1;

/// <summary>
/// A colour channel, as the displacement map effect selects it; the values are those of <c>D2D1_CHANNEL_SELECTOR</c>.
/// </summary>
public enum ChannelSelector
{
    R = 0,
    G = 1,
    B = 2,
    A = 3,
}
