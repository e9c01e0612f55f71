/*
 * Turns the zoom blur into a GPU effect with four user settings: amount, alpha exponent, a center
 * offset and quality. It builds the dialog controls for them and passes their values to a
 * PdnZoomBlurEffect. OnCreateOutput creates that effect with the source image as input and a hard
 * border, and OnInvalidateDeviceResources releases it. OnUpdateOutput then writes the current
 * token values into it after every change. OnUpdateOutput depends on OnCreateOutput having run
 * first, because it uses the field without a null check.
 */
using PaintDotNet.AppModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Effects;
using PaintDotNet.Imaging;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;
using PaintDotNet.Rendering;
using PaintDotNet.Resources;
using PaintDotNetEffects;

namespace PaintDotNet.Effects.Gpu;

internal sealed class ZoomBlurGpuEffect
    : InternalPropertyBasedGpuImageEffect
{
    /// <summary>
    /// These members are the keys for every token lookup and dialog setting below.
    /// </summary>
    private enum PropertyNames
    {
        Distance,
        AlphaExponent,
        Offset,
        Quality,
    }

    protected override PropertyCollection OnCreatePropertyCollection()
    {
        // Amount and alpha exponent take their default, minimum and maximum from
        // PdnZoomBlurEffect.Props. The offset is a vector that defaults to zero and is limited to
        // -2..+2 on each axis.
        List<Property> props =
        [
            new DoubleProperty(PropertyNames.Distance, PdnZoomBlurEffect.Props.ScaleProperty.DefaultValue, PdnZoomBlurEffect.Props.ScaleProperty.MinValue.Value, PdnZoomBlurEffect.Props.ScaleProperty.MaxValue.Value),
            new DoubleProperty(PropertyNames.AlphaExponent, PdnZoomBlurEffect.Props.AlphaExponentProperty.DefaultValue, PdnZoomBlurEffect.Props.AlphaExponentProperty.MinValue.Value, PdnZoomBlurEffect.Props.AlphaExponentProperty.MaxValue.Value),
            new DoubleVectorProperty(PropertyNames.Offset, new(), new(-2, -2), new(+2, +2)),
        ];

        // The quality default comes from the application setting, but its range still comes from
        // the effect's QualityProperty.
        IScalarAppSetting<int> defaultQualityLevelGpu = this.DefaultQualityLevelGpu;
        props.Add(new DoubleProperty(PropertyNames.Quality, defaultQualityLevelGpu.Value, PdnZoomBlurEffect.Props.QualityProperty.MinValue.Value, PdnZoomBlurEffect.Props.QualityProperty.MaxValue.Value));

        return new PropertyCollection(props);
    }

    protected override ControlInfo OnCreateConfigUI(PropertyCollection props)
    {
        ControlInfo configUI = CreateDefaultConfigUI(props);

        configUI.SetPropertyControlValue(PropertyNames.Distance, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("ZoomBlurEffect.ConfigDialog.AmountLabel"));
        configUI.SetPropertyControlValue(PropertyNames.Distance, ControlInfoPropertyNames.ShowUpDown, false);

        configUI.SetPropertyControlValue(PropertyNames.AlphaExponent, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("ZoomBlurEffect.ConfigDialog.AlphaExponent"));
        configUI.SetPropertyControlValue(PropertyNames.AlphaExponent, ControlInfoPropertyNames.ShowUpDown, false);

        configUI.SetPropertyControlValue(PropertyNames.Offset, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("ZoomBlurEffect.ConfigDialog.Offset"));
        configUI.SetPropertyControlValue(PropertyNames.Offset, ControlInfoPropertyNames.ShowUpDown, false);
        configUI.SetPropertyControlValue(PropertyNames.Offset, ControlInfoPropertyNames.SliderSmallChangeX, 0.05);
        configUI.SetPropertyControlValue(PropertyNames.Offset, ControlInfoPropertyNames.SliderLargeChangeX, 0.25);
        configUI.SetPropertyControlValue(PropertyNames.Offset, ControlInfoPropertyNames.UpDownIncrementX, 0.01);
        configUI.SetPropertyControlValue(PropertyNames.Offset, ControlInfoPropertyNames.SliderSmallChangeY, 0.05);
        configUI.SetPropertyControlValue(PropertyNames.Offset, ControlInfoPropertyNames.SliderLargeChangeY, 0.25);
        configUI.SetPropertyControlValue(PropertyNames.Offset, ControlInfoPropertyNames.UpDownIncrementY, 0.01);

        // Shows the source bitmap, with the document's color profile, behind the offset control,
        // so the offset is picked over the image itself.
        configUI.SetPropertyControlValue(PropertyNames.Offset, ControlInfoPropertyNames.StaticImageUnderlay, IccBitmapSource.Create(this.Environment.GetSourceBitmap(), this.Environment.Document.ColorProfile));

        // Quality
        configUI.SetPropertyControlValue(PropertyNames.Quality, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("PolarInversion.ConfigUI.Quality.DisplayName"));
        configUI.SetPropertyControlValue(PropertyNames.Quality, ControlInfoPropertyNames.ShowUpDown, false);
        // Quality is a double property, so the slider shows one decimal place.
        configUI.SetPropertyControlValue(PropertyNames.Quality, ControlInfoPropertyNames.DecimalPlaces, 1);

        return configUI;
    }

    private PdnZoomBlurEffect? zoomBlurEffect;

    protected override void OnInvalidateDeviceResources()
    {
        // Frees and clears the effect, so that the next OnCreateOutput builds a new one for the
        // new device context.
        DisposableUtil.Free(ref this.zoomBlurEffect);
        base.OnInvalidateDeviceResources();
    }

    protected override IDeviceImage OnCreateOutput(IDeviceContext deviceContext)
    {
        // The effect is kept in a field so OnUpdateOutput can change its properties later without
        // rebuilding the output.
        this.zoomBlurEffect = new PdnZoomBlurEffect(deviceContext);
        this.zoomBlurEffect.Properties.Input.Set(this.Environment.SourceImage);
        this.zoomBlurEffect.Properties.BorderMode.SetValue(BorderMode.Hard);
        return this.zoomBlurEffect;
    }

    protected override InspectTokenAction OnInspectTokenChanges(PropertyBasedEffectConfigToken oldToken, PropertyBasedEffectConfigToken newToken)
    {
        // Every token change only updates the existing effect's properties; the output is never
        // recreated for a change.
        return InspectTokenAction.UpdateOutput;
    }

    protected override void OnUpdateOutput(IDeviceContext deviceContext)
    {
        double distanceProperty = this.Token.GetProperty<DoubleProperty>(PropertyNames.Distance).Value;
        double alphaExponent = this.Token.GetProperty<DoubleProperty>(PropertyNames.AlphaExponent).Value;
        var offsetProperty = this.Token.GetProperty<DoubleVectorProperty>(PropertyNames.Offset).Value;
        double qualityProperty = this.Token.GetProperty<DoubleProperty>(PropertyNames.Quality).Value;

        var surfaceBounds = new RectDouble(Point2Double.Zero, (SizeDouble)this.Environment.Document.Size);
        // The offset scales the distance from the origin to the center and adds it to the center.
        // For an 800x600 document the center is (400,300), so an offset of (0.5,-1) gives (600,0).
        // An offset of ±1 reaches the edges, and ±2 reaches half the size beyond them.
        Point2Double center = surfaceBounds.Center + ((Vector2Double)surfaceBounds.Center * offsetProperty);

        // Each double setting is narrowed to float before it is written to the Direct2D effect
        // property.
        this.zoomBlurEffect!.Properties.Scale.SetValue((float)distanceProperty);
        this.zoomBlurEffect!.Properties.Center.SetValue((Point2Float)center);
        this.zoomBlurEffect!.Properties.AlphaExponent.SetValue((float)alphaExponent);
        this.zoomBlurEffect!.Properties.Quality.SetValue((float)qualityProperty);

        base.OnUpdateOutput(deviceContext);
    }
}
