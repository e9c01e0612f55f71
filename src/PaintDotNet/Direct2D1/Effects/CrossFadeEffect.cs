using PaintDotNet.Direct2D1.Effects.Generated;
using PaintDotNet.Windows;

namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// Cross Fade Effect
/// </summary>
/// <remarks>
/// This effect cross fades between two input images, one in slot 0 and one in slot 1.
/// The blend weight of the image in the slot 1 is given by 'Source Weight'.
/// <para>
/// Inputs:
/// <list type="number">
/// <item>
/// <term>Input 0</term>
/// <description>Destination</description>
/// </item>
/// <item>
/// <term>Input 1</term>
/// <description>Source</description>
/// </item>
/// </list>
/// </para>
/// </remarks>
public sealed class CrossFadeEffect(IDeviceEffectFactory factory)
    : DeviceEffect<CrossFadeEffect.Props>(factory, BuiltInEffectCatalog.Default)
{
    #region Construction
    /// <summary>
    /// Initializes a new instance of the <see cref="CrossFadeEffect"/> class.
    /// </summary>
    /// <param name="factory">The <see cref="IDeviceEffectFactory"/> that's used to create the effect.</param>
    /// <param name="destination">The "destination" image.</param>
    /// <param name="source">The "source" image, which will be blended in based on <paramref name="sourceWeight"/>.</param>
    /// <param name="sourceWeight">The weight of the source image when blending.</param>
    public CrossFadeEffect(
        IDeviceEffectFactory factory,
        IDeviceImage destination,
        IDeviceImage source,
        float sourceWeight = 0.5f)
        : this(factory)
    {
        // Takes a reference on the destination image, so the caller keeps ownership of its own
        // reference to it.
        Properties.Destination.Set(destination);
        // The source is the image blended in by the weight; it goes in input 1, while the
        // destination goes in input 0.
        Properties.Source.Set(source);
        // The weight is passed straight through with no clamping; at 0.5 (the default) both images
        // contribute equally.
        Properties.SourceWeight.SetValue(in sourceWeight);
    }
    #endregion

    #region Props
    /// <summary>
    /// Property collection
    /// </summary>
    public sealed class Props : DeviceEffectProperties
    {
        /// <inheritdoc/>
        protected override DeviceEffectID ClassID => DeviceEffectIDs.CrossFade;

        /// <summary>
        /// Input 0: Destination (Bitmap)
        /// </summary>
        public EffectInputAccessor Destination => CreateInputAccessor(0);

        /// <summary>
        /// Input 1: Source (Bitmap)
        /// </summary>
        public EffectInputAccessor Source => CreateInputAccessor(1);

        /// <summary>
        /// The weighting of the source image when blending.
        /// </summary>
        public EffectPropertyAccessor<float> SourceWeight => CreateFloatPropertyAccessor((int)CrossFadeProperty.SourceWeight);
    }
    #endregion
}
