/*
 * Applies a GPU morphology operation to the source image, with the footprint width, height and
 * mode controlled by user properties. OnCreatePropertyCollection defines the properties and a rule
 * that ties width to height. OnCreateConfigUI relabels their controls. OnCreateOutput builds one
 * MorphologyEffect fed by the source image. OnUpdateOutput copies the current token values into
 * it. Device invalidation disposes the effect so the next OnCreateOutput builds a fresh one
 * against the new context.
 */
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;
using PaintDotNet.Resources;
using System;
using System.Collections.Generic;
using System.Text;

namespace PaintDotNet.Effects.Gpu
{
    internal sealed class MorphologyGpuEffect
        : InternalPropertyBasedGpuImageEffect
    {
        private enum PropertyNames
        {
            Width,
            Height,
            Linked,
            Mode,
        }

        /// <summary>
        /// Set in OnCreateOutput and freed in OnInvalidateDeviceResources, so it is null between
        /// those calls; OnUpdateOutput assumes OnCreateOutput has already run.
        /// </summary>
        MorphologyEffect? morphologyEffect;

        protected override void OnInitializeRenderInfo(IGpuImageEffectRenderInfo renderInfo)
        {
            // Rendering happens in the working color space rather than the image's own.
            renderInfo.ColorContext = GpuEffectColorContext.WorkingSpace;
            base.OnInitializeRenderInfo(renderInfo);
        }

        protected override PropertyCollection OnCreatePropertyCollection()
        {
            // Width and height both default to 5 and are limited to 1 through 100; Mode starts at
            // Dilate.
            List<Property> props =
            [
                new Int32Property(PropertyNames.Width, 5, 1, 100),
                new Int32Property(PropertyNames.Height, 5, 1, 100),
                new BooleanProperty(PropertyNames.Linked, true),
                StaticListChoiceProperty.CreateForEnum(PropertyNames.Mode, MorphologyMode.Dilate),
            ];

            // Couples the Width and Height values according to the Linked boolean, so moving one
            // slider can move the other.
            List<PropertyCollectionRule> propRules =
            [
                new LinkValuesBasedOnBooleanRule<int, Int32Property>(
                    [PropertyNames.Width, PropertyNames.Height],
                    PropertyNames.Linked,
                    false),
            ];

            return new(props, propRules);
        }

        protected override ControlInfo OnCreateConfigUI(PropertyCollection props)
        {
            ControlInfo configUI = CreateDefaultConfigUI(props);

            configUI.SetPropertyControlValue(PropertyNames.Width, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("MorphologyEffect.Width.DisplayName"));
            // Each size is shown as a slider alone, without the numeric up/down box.
            configUI.SetPropertyControlValue(PropertyNames.Width, ControlInfoPropertyNames.ShowUpDownControl, false);
            configUI.SetPropertyControlValue(PropertyNames.Height, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("MorphologyEffect.Height.DisplayName"));
            configUI.SetPropertyControlValue(PropertyNames.Height, ControlInfoPropertyNames.ShowUpDownControl, false);
            // The Linked checkbox gets no header label; its description text serves as its visible
            // caption.
            configUI.SetPropertyControlValue(PropertyNames.Linked, ControlInfoPropertyNames.DisplayName, string.Empty);
            configUI.SetPropertyControlValue(PropertyNames.Linked, ControlInfoPropertyNames.Description, PdnResources.GetString("MorphologyEffect.Linked.Description"));

            PropertyControlInfo modePCI = configUI.FindControlForPropertyName(PropertyNames.Mode);
            modePCI.ControlType.Value = PropertyControlType.DropDown;
            // Mode uses the same pattern: an empty header, with the label carried by the
            // description and the header line hidden.
            modePCI.ControlProperties[ControlInfoPropertyNames.DisplayName].Value = string.Empty;
            modePCI.ControlProperties[ControlInfoPropertyNames.Description].Value = PdnResources.GetString("MorphologyEffect.Mode.DisplayName");
            modePCI.ControlProperties[ControlInfoPropertyNames.ShowHeaderLine].Value = false;

            // Replaces the raw enum member names in the dropdown with their localized names.
            foreach (var entry in EnumLocalizer.Create(typeof(MorphologyMode)).GetLocalizedEnumValues())
            {
                modePCI.SetValueDisplayName(entry.EnumValue, entry.LocalizedName);
            }

            return configUI;
        }

        protected override void OnInvalidateDeviceResources()
        {
            // Free disposes the effect and clears the field.
            DisposableUtil.Free(ref this.morphologyEffect);

            base.OnInvalidateDeviceResources();
        }

        protected override InspectTokenAction OnInspectTokenChanges(PropertyBasedEffectConfigToken oldToken, PropertyBasedEffectConfigToken newToken)
        {
            // Every token change only refreshes the existing effect's properties through
            // OnUpdateOutput, instead of rebuilding the output graph.
            return InspectTokenAction.PostUpdateOutput;
        }

        protected override IDeviceImage OnCreateOutput(IDeviceContext deviceContext)
        {
            this.morphologyEffect = new(deviceContext);
            this.morphologyEffect.Properties.Input.Set(this.Environment.SourceImage, true);

            return this.morphologyEffect;
        }

        protected override void OnUpdateOutput(IDeviceContext deviceContext)
        {
            int width = this.Token.GetProperty<Int32Property>(PropertyNames.Width).Value;
            this.morphologyEffect!.Properties.Width.SetValue(in width);

            int height = this.Token.GetProperty<Int32Property>(PropertyNames.Height).Value;
            this.morphologyEffect!.Properties.Height.SetValue(in height);

            // The choice property holds its value as an object, so it is cast back to
            // MorphologyMode.
            MorphologyMode mode = (MorphologyMode)this.Token.GetProperty<StaticListChoiceProperty>(PropertyNames.Mode).Value;
            this.morphologyEffect!.Properties.Mode.SetValue(in mode);

            // The base call runs last, after all three effect properties hold the new values.
            base.OnUpdateOutput(deviceContext);
        }
    }
}
