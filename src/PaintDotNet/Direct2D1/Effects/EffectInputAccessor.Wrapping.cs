namespace PaintDotNet.Direct2D1.Effects;

partial class EffectInputAccessor
{
    /// <summary>
    /// Sets the input through the effects the flags ask for. With repeatRectMode the input's edge
    /// pixels repeat past its bounds (a clamping border effect), so an effect that reads beyond
    /// the image sees the edge values and not transparent black. With isSourceAlphaPremultiplied
    /// false the input holds straight alpha and is premultiplied first, since effects take
    /// premultiplied pixels. The wrapping effects are made with the accessor's effect factory;
    /// the effect keeps its own reference to them.
    /// </summary>
    public void Set(
        IDeviceImage? input,
        bool repeatRectMode,
        bool isSourceAlphaPremultiplied = true,
        bool invalidate = true)
    {
        if (input is null || this.Factory is null || (!repeatRectMode && isSourceAlphaPremultiplied))
        {
            Set(input, invalidate);
            return;
        }

        PremultiplyEffect? premultiply = null;
        BorderEffect? border = null;
        try
        {
            IDeviceImage image = input;
            if (!isSourceAlphaPremultiplied)
            {
                premultiply = new PremultiplyEffect(this.Factory, image);
                image = premultiply;
            }

            if (repeatRectMode)
            {
                border = new BorderEffect(this.Factory, image, BorderEdgeMode.Clamp, BorderEdgeMode.Clamp);
                image = border;
            }

            Set(image, invalidate);
        }
        finally
        {
            border?.Dispose();
            premultiply?.Dispose();
        }
    }

    /// <summary>
    /// The form whose callers name only isSourceAlphaPremultiplied; see the form above.
    /// </summary>
    public void Set(IDeviceImage? input, bool isSourceAlphaPremultiplied, bool repeatRectMode = false)
    {
        Set(input, repeatRectMode, isSourceAlphaPremultiplied, true);
    }

    /// <summary>
    /// The form whose callers name the flag autoDispose: the effect keeps its own reference to
    /// the input whatever the flag says, so the flag is the invalidate flag of Set(input, invalidate), as
    /// for the AddNode forms of TransformGraphExtensions.
    /// </summary>
    public void Set(IDeviceImage? input, in bool autoDispose)
    {
        Set(input, invalidate: autoDispose);
    }
}
