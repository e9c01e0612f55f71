/*
 * Drives a single GPU PdnStainedGlassEffect node from seven user settings: cell size, cell color
 * mode, border width, bevel depth, light angle, lead color and seed. OnCreatePropertyCollection
 * and OnCreateConfigUI define those settings and their controls. OnCreateOutput creates the node
 * once, wires it to the source image and the document's color context, and keeps it in a field.
 * OnUpdateOutput runs for every token change: it reads all seven settings, rescales some, and
 * writes them along with the selection's center to that node, so it relies on OnCreateOutput
 * having run. OnInvalidateDeviceResources releases the node, since it is tied to the device
 * context it was created with.
 */
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Effects;
using PaintDotNet.Imaging;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;
using PaintDotNet.Rendering;
using PaintDotNet.Resources;
using System;
using System.Linq;
using System.Text;

namespace PaintDotNet.Effects.Gpu
{
    internal sealed class StainedGlassGpuEffect
        : InternalPropertyBasedGpuImageEffect
    {
        #region UI

        /// <summary>
        /// The default lead color is built from sRGB black and is handed to the LeadColor property
        /// as its default.
        /// </summary>
        private static readonly ManagedColor defaultLeadColor =
            ManagedColor.Create(SrgbColors.Black);

        private enum PropertyNames
        {
            CellSize,
            CellColorMode,
            BorderWidth,
            BevelDepth,
            LightAngle,
            LeadColor,
            Seed,
        }

        protected override PropertyCollection OnCreatePropertyCollection()
        {
            // CellSize runs from 2 to 250 (default 20), and CellColorMode defaults to Average.
            // BorderWidth and BevelDepth run from 0 to 100 (defaults 15 and 50) as percentages
            // that OnUpdateOutput scales down. LightAngle runs from 0 to 360 (default 135), and
            // Seed from 0 to 255 (default 0).
            return new PropertyCollection(
            [
                new Int32Property(PropertyNames.CellSize, 20, 2, 250),
                StaticListChoiceProperty.CreateForEnum<PdnStainedGlassCellColorMode>(PropertyNames.CellColorMode, PdnStainedGlassCellColorMode.Average),
                new Int32Property(PropertyNames.BorderWidth, 15, 0, 100),
                new Int32Property(PropertyNames.BevelDepth, 50, 0, 100),
                new DoubleProperty(PropertyNames.LightAngle, 135, 0, 360),
                new ManagedColorProperty(PropertyNames.LeadColor, defaultLeadColor, ManagedColorPropertyAlphaMode.Straight),
                new Int32Property(PropertyNames.Seed, 0, 0, 255)
            ]);
        }

        protected override ControlInfo OnCreateConfigUI(PropertyCollection props)
        {
            ControlInfo configUI = PropertyBasedGpuImageEffect.CreateDefaultConfigUI(props);

            configUI.SetPropertyControlValue(PropertyNames.CellSize, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("StainedGlassEffect.CellSize.Text"));
            configUI.SetPropertyControlValue(PropertyNames.CellSize, ControlInfoPropertyNames.SliderShowTickMarks, false);

            // The cell color mode shows its label through Description rather than DisplayName,
            // with no header line above it.
            configUI.SetPropertyControlValue(PropertyNames.CellColorMode, ControlInfoPropertyNames.DisplayName, string.Empty);
            configUI.SetPropertyControlValue(PropertyNames.CellColorMode, ControlInfoPropertyNames.Description, PdnResources.GetString("StainedGlassEffect.CellColorMode.Text"));
            configUI.SetPropertyControlValue(PropertyNames.CellColorMode, ControlInfoPropertyNames.ShowHeaderLine, false);

            // The default control is switched to a drop-down, and each enum value gets a localized
            // display name. The lookup result passes through NotNull before it is used.
            var cellColorModeControl = configUI.FindControlForPropertyName(PropertyNames.CellColorMode).NotNull("configUI.FindControlForPropertyName(PropertyNames.CellColorMode)");
            cellColorModeControl.ControlType.Value = PropertyControlType.DropDown;
            foreach (var localizedEnumValue in EnumLocalizer.Create(typeof(PdnStainedGlassCellColorMode)).GetLocalizedEnumValues())
            {
                cellColorModeControl.SetValueDisplayName(localizedEnumValue.EnumValue, localizedEnumValue.LocalizedName);
            }

            configUI.SetPropertyControlValue(PropertyNames.BorderWidth, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("StainedGlassEffect.BorderWidth.Text"));
            configUI.SetPropertyControlValue(PropertyNames.BorderWidth, ControlInfoPropertyNames.SliderShowTickMarks, false);

            configUI.SetPropertyControlValue(PropertyNames.BevelDepth, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("StainedGlassEffect.BevelDepth.Text"));
            configUI.SetPropertyControlValue(PropertyNames.BevelDepth, ControlInfoPropertyNames.SliderShowTickMarks, false);

            configUI.SetPropertyControlValue(PropertyNames.LightAngle, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("StainedGlassEffect.LightAngle.Text"));
            // LightAngle uses an angle chooser instead of a slider. Its 0 to 360 value reaches the
            // node unchanged apart from a cast to float.
            configUI.SetPropertyControlType(PropertyNames.LightAngle, PropertyControlType.AngleChooser);

            configUI.SetPropertyControlValue(PropertyNames.LeadColor, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("StainedGlassEffect.LeadColor.Text"));

            // Seed is shown as a button with an empty display name and the Randomize text instead
            // of a numeric control. Its 0 to 255 value reaches the node as a uint.
            configUI.SetPropertyControlType(PropertyNames.Seed, PropertyControlType.IncrementButton);
            configUI.SetPropertyControlValue(PropertyNames.Seed, ControlInfoPropertyNames.DisplayName, string.Empty);
            configUI.SetPropertyControlValue(PropertyNames.Seed, ControlInfoPropertyNames.ButtonText, PdnResources.GetString("StainedGlassEffect.Randomize"));

            return configUI;
        }

        protected override void OnInitializeRenderInfo(IGpuImageEffectRenderInfo renderInfo)
        {
            renderInfo.ColorContext = GpuEffectColorContext.WorkingSpace;
            // Both input and output use straight alpha, unlike a premultiplied pipeline, and the
            // node's AlphaMode in OnCreateOutput is set to match.
            renderInfo.InputAlphaMode = GpuEffectAlphaMode.Straight;
            renderInfo.OutputAlphaMode = GpuEffectAlphaMode.Straight;

            base.OnInitializeRenderInfo(renderInfo);
        }

        #endregion

        #region D2D1 Resource Management

        private PdnStainedGlassEffect? stainedGlassEffect;

        protected override void OnInvalidateDeviceResources()
        {
            // Releases the single node. OnCreateOutput must create a new one before OnUpdateOutput
            // can run again.
            DisposableUtil.Free(ref this.stainedGlassEffect);

            base.OnInvalidateDeviceResources();
        }

        protected override IDeviceImage OnCreateOutput(IDeviceContext deviceContext)
        {
            stainedGlassEffect = new PdnStainedGlassEffect(deviceContext);

            var stainedGlassInput = stainedGlassEffect.Properties.Input;
            stainedGlassInput.Set(Environment.SourceImage!, isSourceAlphaPremultiplied: true);

            var stainedGlassInputColorContext = stainedGlassEffect.Properties.InputColorContext;
            // The node receives the document's color context, the same one OnUpdateOutput uses to
            // convert the lead color, so the node and that color share one space.
            stainedGlassInputColorContext.SetValue(Environment.Document.ColorContext);

            var stainedGlassAlphaMode = stainedGlassEffect.Properties.AlphaMode;
            // The effect is told to use straight alpha to match the straight input and output
            // declared in render info; change both together if either one changes.
            stainedGlassAlphaMode.SetValue(PdnStainedGlassAlphaMode.Straight);

            return stainedGlassEffect;
        }

        protected override InspectTokenAction OnInspectTokenChanges(PropertyBasedEffectConfigToken oldToken, PropertyBasedEffectConfigToken newToken)
        {
            // Every token change only rewrites properties on the existing node; a settings change
            // never rebuilds it.
            return InspectTokenAction.UpdateOutput;
        }

        protected override void OnUpdateOutput(IDeviceContext deviceContext)
        {
            var cellSize = Token.GetProperty<Int32Property>(PropertyNames.CellSize).Value;
            var cellColorMode = (PdnStainedGlassCellColorMode)Token.GetProperty<StaticListChoiceProperty>(PropertyNames.CellColorMode).Value;
            var borderWidth = Token.GetProperty<Int32Property>(PropertyNames.BorderWidth).Value;
            var bevelDepth = Token.GetProperty<Int32Property>(PropertyNames.BevelDepth).Value;
            var lightAngle = Token.GetProperty<DoubleProperty>(PropertyNames.LightAngle).Value;
            var leadColor = Token.GetProperty<ManagedColorProperty>(PropertyNames.LeadColor).Value;
            var seed = Token.GetProperty<Int32Property>(PropertyNames.Seed).Value;

            var selectionBounds = Environment.Selection.RenderBounds;
            // The center is the midpoint of the selection's render bounds. For example, bounds
            // with Left 10, Top 20, Width 100 and Height 50 give (60, 45).
            Point2Float center = new(selectionBounds.Left + selectionBounds.Width * 0.5f, selectionBounds.Top + selectionBounds.Height * 0.5f);

            // The lead color is resolved in the document's color context, and only its Rgb part is
            // kept for the node's LeadColor property.
            var leadColorConverter = leadColor.Get(Environment.Document.ColorContext);
            ColorRgb96Float leadColorConverted = leadColorConverter.Rgb;

            // Effect properties

            stainedGlassEffect!.Properties.CellSize.SetValue(cellSize);
            stainedGlassEffect.Properties.Center.SetValue(center);
            stainedGlassEffect.Properties.CellColorMode.SetValue(cellColorMode);
            // Border width and bevel depth are stored as percentages and sent as fractions, so the
            // defaults 15 and 50 become 0.15 and 0.5, and the full range maps to 0 to 1.
            stainedGlassEffect.Properties.BorderWidth.SetValue(borderWidth / 100.0f);
            stainedGlassEffect.Properties.BevelDepth.SetValue(bevelDepth / 100.0f);
            stainedGlassEffect.Properties.LightAngle.SetValue((float)lightAngle);
            stainedGlassEffect.Properties.LeadColor.SetValue(leadColorConverted);
            // Seed is limited to 0 to 255 by its property, so the value cast to uint is never
            // negative.
            stainedGlassEffect.Properties.Seed.SetValue((uint)seed);

            base.OnUpdateOutput(deviceContext);
        }

        #endregion
    }
}
