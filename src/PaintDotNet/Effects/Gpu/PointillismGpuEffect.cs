/*
 * Exposes a GPU pointillism filter as a property-based effect with seven user settings.
 * OnCreatePropertyCollection defines the settings and their ranges, and OnCreateConfigUI labels
 * them. OnCreateOutput builds one device effect per device and feeds it the source image. On every
 * token change, OnUpdateOutput reads the settings, turns percentages into fractions, and pushes
 * them to that effect along with the selection centre, background colour and document colour
 * context. OnInvalidateDeviceResources drops the effect, so OnCreateOutput must run again before
 * the next update.
 */
using PaintDotNet.Direct2D1;
using PaintDotNet.Effects;
using PaintDotNet.Imaging;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;
using PaintDotNet.Rendering;
using PaintDotNet.Resources;
using System;
using System.Collections.Generic;

namespace PaintDotNet.Effects.Gpu;

internal sealed class PointillismGpuEffect
    : InternalPropertyBasedGpuImageEffect
{
    private enum PropertyNames
    {
        CellSize,
        CellFill,
        ToneResponse,
        PlacementJitter,
        ColorJitter,
        BackgroundColor,
        Seed,
    }

    /// <summary>
    /// Default background is opaque white; the property ignores alpha, so only the colour channels
    /// matter.
    /// </summary>
    private static readonly ManagedColor defaultBackgroundColor = ManagedColor.Create(SrgbColors.White);

    /// <summary>
    /// Null until OnCreateOutput runs and again after OnInvalidateDeviceResources; OnUpdateOutput
    /// assumes it is set.
    /// </summary>
    private PdnPointillismEffect? pointillismEffect;

    protected override void OnInitializeRenderInfo(IGpuImageEffectRenderInfo renderInfo)
    {
        renderInfo.ColorContext = GpuEffectColorContext.WorkingSpace;
        // Input and output both stay straight (non-premultiplied), which matches the Straight
        // alpha mode given to the inner effect in OnCreateOutput.
        renderInfo.InputAlphaMode = GpuEffectAlphaMode.Straight;
        renderInfo.OutputAlphaMode = GpuEffectAlphaMode.Straight;
        base.OnInitializeRenderInfo(renderInfo);
    }

    protected override PropertyCollection OnCreatePropertyCollection()
    {
        // Integers stored as percentages are divided by 100 in OnUpdateOutput, so CellFill ranges
        // from 0.1 to 2.0 (default 1.41), and the other three percentages range from 0.0 to 1.0.
        // CellSize stays an integer from 3 to 64, and Seed from 0 to 255.
        return new PropertyCollection(new List<Property>
        {
            new Int32Property(PropertyNames.CellSize, 12, 3, 64),
            new Int32Property(PropertyNames.CellFill, 141, 10, 200),
            new Int32Property(PropertyNames.ToneResponse, 100, 0, 100),
            new Int32Property(PropertyNames.PlacementJitter, 100, 0, 100),
            new Int32Property(PropertyNames.ColorJitter, 25, 0, 100),
            new ManagedColorProperty(PropertyNames.BackgroundColor, defaultBackgroundColor, ManagedColorPropertyAlphaMode.Ignore),
            new Int32Property(PropertyNames.Seed, 0, 0, 255),
        });
    }

    protected override ControlInfo OnCreateConfigUI(PropertyCollection props)
    {
        ControlInfo configUI = CreateDefaultConfigUI(props);

        configUI.SetPropertyControlValue(PropertyNames.CellSize, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("PointillismEffect.CellSize.Text"));
        configUI.SetPropertyControlValue(PropertyNames.CellSize, ControlInfoPropertyNames.SliderShowTickMarks, false);
        configUI.SetPropertyControlValue(PropertyNames.CellFill, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("PointillismEffect.CellFill.Text"));
        configUI.SetPropertyControlValue(PropertyNames.CellFill, ControlInfoPropertyNames.SliderShowTickMarks, false);
        configUI.SetPropertyControlValue(PropertyNames.ToneResponse, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("PointillismEffect.ToneResponse.Text"));
        configUI.SetPropertyControlValue(PropertyNames.ToneResponse, ControlInfoPropertyNames.SliderShowTickMarks, false);
        configUI.SetPropertyControlValue(PropertyNames.PlacementJitter, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("PointillismEffect.PlacementJitter.Text"));
        configUI.SetPropertyControlValue(PropertyNames.PlacementJitter, ControlInfoPropertyNames.SliderShowTickMarks, false);
        configUI.SetPropertyControlValue(PropertyNames.ColorJitter, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("PointillismEffect.ColorJitter.Text"));
        configUI.SetPropertyControlValue(PropertyNames.ColorJitter, ControlInfoPropertyNames.SliderShowTickMarks, false);
        configUI.SetPropertyControlValue(PropertyNames.BackgroundColor, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("PointillismEffect.BackgroundColor.Text"));
        // Seed gets a button instead of a slider; its display name is blanked, so the description
        // text carries the label.
        configUI.SetPropertyControlType(PropertyNames.Seed, IndirectUI.PropertyControlType.IncrementButton);
        configUI.SetPropertyControlValue(PropertyNames.Seed, ControlInfoPropertyNames.DisplayName, string.Empty);
        configUI.SetPropertyControlValue(PropertyNames.Seed, ControlInfoPropertyNames.Description, PdnResources.GetString("PointillismEffect.Randomize"));

        return configUI;
    }

    protected override void OnInvalidateDeviceResources()
    {
        // Frees the device effect and clears the field, so the next OnCreateOutput builds a fresh
        // one on the new device.
        DisposableUtil.Free(ref this.pointillismEffect);
        base.OnInvalidateDeviceResources();
    }

    protected override IDeviceImage OnCreateOutput(IDeviceContext deviceContext)
    {
        this.pointillismEffect = new PdnPointillismEffect(deviceContext);
        this.pointillismEffect.Properties.Input.Set(base.Environment.SourceImage, autoDispose: true);
        // Keeps the inner effect's alpha handling in line with the straight alpha declared in
        // OnInitializeRenderInfo.
        this.pointillismEffect.Properties.AlphaMode.SetValue(PdnPointillismAlphaMode.Straight);

        return this.pointillismEffect;
    }

    protected override InspectTokenAction OnInspectTokenChanges(PropertyBasedEffectConfigToken oldToken, PropertyBasedEffectConfigToken newToken)
    {
        // Every token change only refreshes properties on the existing effect; the effect graph is
        // never rebuilt here.
        return InspectTokenAction.UpdateOutput;
    }

    protected override void OnUpdateOutput(IDeviceContext deviceContext)
    {
        var cellFill = Token.GetProperty<Int32Property>(PropertyNames.CellFill).Value;
        var toneResponse = Token.GetProperty<Int32Property>(PropertyNames.ToneResponse).Value;
        var placementJitter = Token.GetProperty<Int32Property>(PropertyNames.PlacementJitter).Value;
        var cellSize = Token.GetProperty<Int32Property>(PropertyNames.CellSize).Value;
        var colorJitter = Token.GetProperty<Int32Property>(PropertyNames.ColorJitter).Value;
        // Background colour is resolved in the document's colour context, the same context handed
        // to the effect as InputColorContext below.
        var backgroundColor = Token.GetProperty<ManagedColorProperty>(PropertyNames.BackgroundColor).Value.Get(Environment.Document.ColorContext);
        var seed = Token.GetProperty<Int32Property>(PropertyNames.Seed).Value;

        var renderBounds = (RectFloat)Environment.Selection.RenderBounds;
        // Centre of the selection's render bounds, e.g. left 10, top 20, width 100, height 50
        // gives (60, 45).
        var center = new Point2Float(renderBounds.Left + (renderBounds.Width * 0.5f), renderBounds.Top + (renderBounds.Height * 0.5f));

        // Percent to fraction, e.g. CellFill 141 becomes 1.41.
        pointillismEffect!.Properties.CellFill.SetValue(cellFill / 100.0f);
        pointillismEffect.Properties.ToneResponse.SetValue(toneResponse / 100.0f);
        pointillismEffect.Properties.CellSize.SetValue(cellSize);
        pointillismEffect.Properties.Center.SetValue(center);
        pointillismEffect.Properties.PlacementJitter.SetValue(placementJitter / 100.0f);
        pointillismEffect.Properties.ColorJitter.SetValue(colorJitter / 100.0f);
        pointillismEffect.Properties.BackgroundColor.SetValue(backgroundColor);
        pointillismEffect.Properties.InputColorContext.SetValue(Environment.Document.ColorContext);
        // The range 0 to 255 keeps the cast to uint free of negative values.
        pointillismEffect.Properties.Seed.SetValue((uint)seed);

        // Called only after all properties are set, so the base update sees the new values.
        base.OnUpdateOutput(deviceContext);
    }
}
