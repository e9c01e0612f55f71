namespace PaintDotNet.Direct2D1.Effects;

internal static class BorderEdgeMode2Extensions
{
    /// <summary>
    /// The built-in border transform for the edge modes it has (Clamp, Wrap, Mirror, whose values
    /// match ExtendMode's); Transparent has no built-in transform.
    /// </summary>
    public static IBorderTransform CreateBorderTransform(this IDeviceEffectContext effectContext, BorderEdgeMode2 edgeModeX, BorderEdgeMode2 edgeModeY)
    {
        return effectContext.CreateBorderTransform(ToExtendMode(edgeModeX), ToExtendMode(edgeModeY));
    }

    private static ExtendMode ToExtendMode(BorderEdgeMode2 edgeMode)
    {
        return edgeMode switch
        {
            BorderEdgeMode2.Clamp => ExtendMode.Clamp,
            BorderEdgeMode2.Wrap => ExtendMode.Wrap,
            BorderEdgeMode2.Mirror => ExtendMode.Mirror,
            _ => throw ExceptionUtil.InvalidEnumArgumentException(edgeMode, nameof(edgeMode))
        };
    }
}
