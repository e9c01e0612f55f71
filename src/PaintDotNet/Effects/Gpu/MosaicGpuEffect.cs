/*
 * Wraps a GPU mosaic node as a property-based effect. It declares eleven user settings with ranges
 * and defaults, and lays them out in two dialog tabs plus a standalone seed button. It also maps
 * the chosen values onto the node's properties. The node is built in OnCreateOutput from the
 * source image and the document's color context in straight alpha, and it is freed when device
 * resources are invalidated. Any token change is answered with UpdateOutput, so OnUpdateOutput
 * turns integer percentages into fractions and the anchor offset into an absolute point before
 * pushing everything to the node.
 */
using System.Collections.Generic;
using PaintDotNet.Direct2D1;
using PaintDotNet.Imaging;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;
using PaintDotNet.Rendering;
using PaintDotNet.Resources;

namespace PaintDotNet.Effects.Gpu;

internal sealed class MosaicGpuEffect
    : InternalPropertyBasedGpuImageEffect
{
    /// <summary>
    /// Each member is the key for creating its property, finding its dialog control and reading its
    /// value from Token, so a setting must use the same member in all three places.
    /// </summary>
    private enum PropertyNames
    {
        TileShape,
        TileColorMode,
        TileSize,
        Anchor,
        GroutWidth,
        GroutColor,
        BevelDepth,
        LightAngle,
        LightnessJitter,
        PositionJitter,
        Seed,
    }

    /// <summary>
    /// Created once and shared as the default for the grout color property, which ignores alpha.
    /// </summary>
    private static readonly ManagedColor defaultGroutColor = ManagedColor.Create(SrgbColors.Gray);

    /// <summary>
    /// Straight alpha on both input and output matches the Straight alpha mode set on the mosaic
    /// node in OnCreateOutput, so no premultiply conversion sits between them.
    /// </summary>
    protected override void OnInitializeRenderInfo(IGpuImageEffectRenderInfo renderInfo)
    {
        renderInfo.ColorContext = GpuEffectColorContext.WorkingSpace;
        renderInfo.InputAlphaMode = GpuEffectAlphaMode.Straight;
        renderInfo.OutputAlphaMode = GpuEffectAlphaMode.Straight;

        // The render info is filled in before the base class sees it.
        base.OnInitializeRenderInfo(renderInfo);
    }

    protected override PropertyCollection OnCreatePropertyCollection()
    {
        // Grout width, bevel depth and both jitters are integer percentages that OnUpdateOutput
        // divides by 100. For example, the default bevel of 20 becomes 0.2. Anchor is a per-axis
        // offset in [-1, 1], where zero means the selection's center. Seed is limited to 0–255.
        List<Property> properties =
        [
            StaticListChoiceProperty.CreateForEnum(PropertyNames.TileShape, PdnMosaicTileShape.Square),
            StaticListChoiceProperty.CreateForEnum(PropertyNames.TileColorMode, PdnMosaicTileColorMode.Average),
            new Int32Property(PropertyNames.TileSize, 24, 4, 200),
            new DoubleVectorProperty(PropertyNames.Anchor, Vector2Double.Zero, new(-1, -1), new(1, 1)),
            new Int32Property(PropertyNames.GroutWidth, 4, 0, 50),
            new ManagedColorProperty(PropertyNames.GroutColor, defaultGroutColor, ManagedColorPropertyAlphaMode.NoAlpha),
            new Int32Property(PropertyNames.BevelDepth, 20, 0, 100),
            new DoubleProperty(PropertyNames.LightAngle, 135.0, 0.0, 360.0),
            new Int32Property(PropertyNames.LightnessJitter, 15, 0, 100),
            new Int32Property(PropertyNames.PositionJitter, 10, 0, 50),
            new Int32Property(PropertyNames.Seed, 0, 0, 255),
        ];

        return new(properties);
    }

    protected override ControlInfo OnCreateConfigUI(PropertyCollection props)
    {
        // The panel holds the tab container first and then the seed control, so the seed button
        // sits below both tabs rather than inside one.
        PanelControlInfo configUI = new();

        var tabs = new TabContainerControlInfo();
        configUI.AddChildControl(tabs);

        var effectTab = new TabPageControlInfo { Text = PdnResources.GetString("MosaicEffect.Name") };
        effectTab.AddChildControl(PropertyControlInfo.CreateFor(props[PropertyNames.TileShape]));
        effectTab.AddChildControl(PropertyControlInfo.CreateFor(props[PropertyNames.TileSize]));
        effectTab.AddChildControl(PropertyControlInfo.CreateFor(props[PropertyNames.BevelDepth]));
        effectTab.AddChildControl(PropertyControlInfo.CreateFor(props[PropertyNames.GroutWidth]));
        effectTab.AddChildControl(PropertyControlInfo.CreateFor(props[PropertyNames.GroutColor]));
        tabs.AddTab(effectTab);

        var adjustmentsTab = new TabPageControlInfo { Text = PdnResources.GetString("MosaicEffect.ConfigDialog.AdjustmentsTabLabel") };
        adjustmentsTab.AddChildControl(PropertyControlInfo.CreateFor(props[PropertyNames.TileColorMode]));
        adjustmentsTab.AddChildControl(PropertyControlInfo.CreateFor(props[PropertyNames.LightAngle]));
        adjustmentsTab.AddChildControl(PropertyControlInfo.CreateFor(props[PropertyNames.LightnessJitter]));
        adjustmentsTab.AddChildControl(PropertyControlInfo.CreateFor(props[PropertyNames.PositionJitter]));
        adjustmentsTab.AddChildControl(PropertyControlInfo.CreateFor(props[PropertyNames.Anchor]));
        tabs.AddTab(adjustmentsTab);

        configUI.AddChildControl(PropertyControlInfo.CreateFor(props[PropertyNames.Seed]));

        // The tile shape drop-down shows no display name or header line and uses the description
        // text as its only label.
        configUI.SetPropertyControlValue(PropertyNames.TileShape, ControlInfoPropertyNames.DisplayName, string.Empty);
        configUI.SetPropertyControlValue(PropertyNames.TileShape, ControlInfoPropertyNames.Description, PdnResources.GetString("MosaicEffect.TileShape.Text"));
        configUI.SetPropertyControlValue(PropertyNames.TileShape, ControlInfoPropertyNames.ShowHeaderLine, false);
        // NotNull throws if the control was not found. It is found here because TileShape was
        // added to the effect tab above.
        PropertyControlInfo shapeCtrl = configUI.FindControlForPropertyName(PropertyNames.TileShape).NotNull("configUI.FindControlForPropertyName(PropertyNames.TileShape)");
        shapeCtrl.ControlType.Value = PropertyControlType.DropDown;
        // Each enum value gets its localized name, so the drop-down lists translated text instead
        // of raw enum identifiers.
        foreach (LocalizedEnumValue value in EnumLocalizer.Create(typeof(PdnMosaicTileShape)).GetLocalizedEnumValues())
        {
            shapeCtrl.SetValueDisplayName(value.EnumValue, value.LocalizedName);
        }

        configUI.SetPropertyControlValue(PropertyNames.TileColorMode, ControlInfoPropertyNames.DisplayName, string.Empty);
        configUI.SetPropertyControlValue(PropertyNames.TileColorMode, ControlInfoPropertyNames.Description, PdnResources.GetString("MosaicEffect.TileColorMode.Text"));
        configUI.SetPropertyControlValue(PropertyNames.TileColorMode, ControlInfoPropertyNames.ShowHeaderLine, false);
        // Same drop-down setup as the tile shape, applied to the color mode control on the
        // adjustments tab.
        PropertyControlInfo colorModeCtrl = configUI.FindControlForPropertyName(PropertyNames.TileColorMode).NotNull("configUI.FindControlForPropertyName(PropertyNames.TileColorMode)");
        colorModeCtrl.ControlType.Value = PropertyControlType.DropDown;
        foreach (LocalizedEnumValue value in EnumLocalizer.Create(typeof(PdnMosaicTileColorMode)).GetLocalizedEnumValues())
        {
            colorModeCtrl.SetValueDisplayName(value.EnumValue, value.LocalizedName);
        }

        configUI.SetPropertyControlValue(PropertyNames.TileSize, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("MosaicEffect.TileSize.Text"));
        configUI.SetPropertyControlValue(PropertyNames.TileSize, ControlInfoPropertyNames.ShowResetButton, false);
        // An exponential slider gives finer steps at the small end of the 4–200 tile size range.
        configUI.SetPropertyControlValue(PropertyNames.TileSize, ControlInfoPropertyNames.UseExponentialScale, true);

        configUI.SetPropertyControlValue(PropertyNames.Anchor, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("MosaicEffect.Anchor.Text"));
        configUI.SetPropertyControlValue(PropertyNames.Anchor, ControlInfoPropertyNames.ShowResetButton, false);
        configUI.SetPropertyControlValue(PropertyNames.Anchor, ControlInfoPropertyNames.SliderSmallChangeX, 0.05);
        configUI.SetPropertyControlValue(PropertyNames.Anchor, ControlInfoPropertyNames.SliderLargeChangeX, 0.25);
        configUI.SetPropertyControlValue(PropertyNames.Anchor, ControlInfoPropertyNames.UpDownIncrementX, 0.01);
        configUI.SetPropertyControlValue(PropertyNames.Anchor, ControlInfoPropertyNames.SliderSmallChangeY, 0.05);
        configUI.SetPropertyControlValue(PropertyNames.Anchor, ControlInfoPropertyNames.SliderLargeChangeY, 0.25);
        configUI.SetPropertyControlValue(PropertyNames.Anchor, ControlInfoPropertyNames.UpDownIncrementY, 0.01);
        // The selection bounds clip the source bitmap so that the anchor picker is drawn over just
        // the selected part of the image. That part is tagged with the document's color profile so
        // it displays with correct colors.
        RectInt32 selBounds = Environment.Selection.RenderBounds;
        configUI.SetPropertyControlValue(PropertyNames.Anchor, ControlInfoPropertyNames.StaticImageUnderlay, IccBitmapSource.Create(Environment.GetSourceBitmap().CreateClipper(selBounds), Environment.Document.ColorProfile));

        configUI.SetPropertyControlValue(PropertyNames.GroutWidth, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("MosaicEffect.GroutWidth.Text"));
        configUI.SetPropertyControlValue(PropertyNames.GroutWidth, ControlInfoPropertyNames.ShowResetButton, false);

        configUI.SetPropertyControlValue(PropertyNames.GroutColor, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("MosaicEffect.GroutColor.Text"));

        configUI.SetPropertyControlValue(PropertyNames.BevelDepth, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("MosaicEffect.BevelDepth.Text"));
        configUI.SetPropertyControlValue(PropertyNames.BevelDepth, ControlInfoPropertyNames.ShowResetButton, false);

        configUI.SetPropertyControlValue(PropertyNames.LightAngle, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("MosaicEffect.LightAngle.Text"));
        // The angle chooser fits the 0–360 degree range of the light angle property.
        configUI.SetPropertyControlType(PropertyNames.LightAngle, PropertyControlType.AngleChooser);

        configUI.SetPropertyControlValue(PropertyNames.LightnessJitter, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("MosaicEffect.LightnessJitter.Text"));
        configUI.SetPropertyControlValue(PropertyNames.LightnessJitter, ControlInfoPropertyNames.ShowResetButton, false);

        configUI.SetPropertyControlValue(PropertyNames.PositionJitter, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("MosaicEffect.PositionJitter.Text"));
        configUI.SetPropertyControlValue(PropertyNames.PositionJitter, ControlInfoPropertyNames.ShowResetButton, false);

        // The seed shows as a button labeled with the randomize text instead of a number field, so
        // pressing it changes the seed value.
        configUI.SetPropertyControlType(PropertyNames.Seed, PropertyControlType.IncrementButton);
        configUI.SetPropertyControlValue(PropertyNames.Seed, ControlInfoPropertyNames.DisplayName, string.Empty);
        configUI.SetPropertyControlValue(PropertyNames.Seed, ControlInfoPropertyNames.ButtonText, PdnResources.GetString("MosaicEffect.Randomize"));

        return configUI;
    }

    /// <summary>
    /// Null until OnCreateOutput runs and again after OnInvalidateDeviceResources. OnUpdateOutput
    /// relies on it being set.
    /// </summary>
    private PdnMosaicEffect? mosaicEffect;
    protected override void OnInvalidateDeviceResources()
    {
        // The node belongs to the old device, so it is released here and the next OnCreateOutput
        // builds a fresh one on the new context.
        DisposableUtil.Free(ref this.mosaicEffect);
        base.OnInvalidateDeviceResources();
    }

    protected override IDeviceImage OnCreateOutput(IDeviceContext deviceContext)
    {
        this.mosaicEffect = new(deviceContext);

        // The input color context tells the node how to interpret the source pixels, and the alpha
        // mode matches the straight alpha declared in OnInitializeRenderInfo.
        this.mosaicEffect.Properties.Input.Set(Environment.SourceImage, true);
        this.mosaicEffect.Properties.InputColorContext.SetValue(Environment.Document.ColorContext);
        this.mosaicEffect.Properties.AlphaMode.SetValue(PdnMosaicAlphaMode.Straight);

        return this.mosaicEffect;
    }

    protected override InspectTokenAction OnInspectTokenChanges(PropertyBasedEffectConfigToken oldToken, PropertyBasedEffectConfigToken newToken)
    {
        // Every setting is a plain node property, so any change only needs new values pushed,
        // never a rebuilt node.
        return InspectTokenAction.UpdateOutput;
    }

    protected override void OnUpdateOutput(IDeviceContext deviceContext)
    {
        var tileShape = (PdnMosaicTileShape)Token.GetProperty<StaticListChoiceProperty>(PropertyNames.TileShape).Value;
        var tileColorMode = (PdnMosaicTileColorMode)Token.GetProperty<StaticListChoiceProperty>(PropertyNames.TileColorMode).Value;
        int tileSize = Token.GetProperty<Int32Property>(PropertyNames.TileSize).Value;
        int groutWidth = Token.GetProperty<Int32Property>(PropertyNames.GroutWidth).Value;
        // The grout color is resolved in the document's color context, and only its RGB part is
        // passed on, since the property was declared without alpha.
        ColorRgba128Float groutColor = Token.GetProperty<ManagedColorProperty>(PropertyNames.GroutColor).Value.Get(Environment.Document.ColorContext);
        ColorRgb96Float groutColorRgb = groutColor.Rgb;
        int bevelDepth = Token.GetProperty<Int32Property>(PropertyNames.BevelDepth).Value;
        double lightAngle = Token.GetProperty<DoubleProperty>(PropertyNames.LightAngle).Value;
        int lightnessJitter = Token.GetProperty<Int32Property>(PropertyNames.LightnessJitter).Value;
        int positionJitter = Token.GetProperty<Int32Property>(PropertyNames.PositionJitter).Value;
        int seed = Token.GetProperty<Int32Property>(PropertyNames.Seed).Value;
        Point2Float anchor = (Point2Float)Token.GetProperty<DoubleVectorProperty>(PropertyNames.Anchor).Value;
        RectFloat renderBounds = Environment.Selection.RenderBounds;
        // This maps the -1..1 anchor onto the selection bounds. For example, with Left 100 and
        // Width 400, X = -1 gives 100, X = 0 gives 300 and X = 1 gives 500. The Y axis is handled
        // the same way with Top and Height.
        Point2Float anchorPoint = new(
            renderBounds.Left + renderBounds.Width * (1.0f + anchor.X) * 0.5f,
            renderBounds.Top + renderBounds.Height * (1.0f + anchor.Y) * 0.5f);

        // NotNull asserts that OnCreateOutput has already run. The following lines reuse the field
        // directly.
        this.mosaicEffect.NotNull().Properties.TileShape.SetValue(tileShape);
        this.mosaicEffect.Properties.TileColorMode.SetValue(tileColorMode);
        this.mosaicEffect.Properties.TileSize.SetValue(tileSize);
        this.mosaicEffect.Properties.Center.SetValue(anchorPoint);
        // Percent-to-fraction conversions: the default grout width of 4 becomes 0.04, and the
        // jitter defaults of 15 and 10 become 0.15 and 0.1.
        this.mosaicEffect.Properties.GroutWidth.SetValue(groutWidth / 100.0f);
        this.mosaicEffect.Properties.GroutColor.SetValue(groutColorRgb);
        this.mosaicEffect.Properties.BevelDepth.SetValue(bevelDepth / 100.0f);
        this.mosaicEffect.Properties.LightAngle.SetValue((float)lightAngle);
        this.mosaicEffect.Properties.LightnessJitter.SetValue(lightnessJitter / 100.0f);
        this.mosaicEffect.Properties.PositionJitter.SetValue(positionJitter / 100.0f);
        // The cast to uint cannot wrap, because the property range keeps the seed within 0–255.
        this.mosaicEffect.Properties.Seed.SetValue((uint)seed);

        // The base call comes after every node property has been set, so it sees the updated node.
        base.OnUpdateOutput(deviceContext);
    }
}
