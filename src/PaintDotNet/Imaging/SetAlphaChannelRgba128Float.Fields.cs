namespace PaintDotNet.Imaging;

internal sealed partial class SetAlphaChannelRgba128Float
{
    // The constructor's alpha, kept for every copy.
    private readonly float alpha = alpha;
}
