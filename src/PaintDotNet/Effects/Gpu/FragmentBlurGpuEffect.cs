/*
 * Wraps PdnFragmentEffect as a GPU blur with three settings: fragment count, distance and
 * rotation. OnCreateOutput builds the effect on the source image with straight alpha. On every
 * token change, OnUpdateOutput reads the three values and writes them onto that same effect. The
 * fragmentEffect field is the state they share; it is released when device resources are
 * invalidated, so OnCreateOutput has to run again before the next update.
 */
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Effects;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;
using PaintDotNet.Resources;
using System;
using System.Collections.Generic;

namespace PaintDotNet.Effects.Gpu
{
    internal sealed class FragmentBlurGpuEffect
        : InternalPropertyBasedGpuImageEffect
    {
        private enum PropertyNames
        {
            Fragments,
            Rotation,
            Distance,
        }

        /// <summary>
        /// Assigned only by OnCreateOutput; OnUpdateOutput uses it with the null-forgiving
        /// operator.
        /// </summary>
        private PdnFragmentEffect? fragmentEffect;

        protected override void OnInitializeRenderInfo(IGpuImageEffectRenderInfo renderInfo)
        {
            // Straight alpha in and out, matched by the Straight AlphaMode given to
            // PdnFragmentEffect. No ColorContext is set here, unlike the other effects shown.
            renderInfo.InputAlphaMode = GpuEffectAlphaMode.Straight;
            renderInfo.OutputAlphaMode = GpuEffectAlphaMode.Straight;

            base.OnInitializeRenderInfo(renderInfo);
        }

        protected override PropertyCollection OnCreatePropertyCollection()
        {
            // Fragments runs from 2 to 200 (default 4), Distance from 0 to 400 (default 8) and
            // Rotation from 0 to 360 degrees (default 0). The list puts Distance before Rotation
            // although the enum declares them the other way; values are looked up by name, so only
            // the collection order follows the list.
            List<Property> props =
            [
                new Int32Property (PropertyNames.Fragments,   4, 2, 200),
                new Int32Property (PropertyNames.Distance,    8, 0, 400),
                new DoubleProperty(PropertyNames.Rotation,    0, 0, 360),
            ];

            return new PropertyCollection(props);
        }

        protected override ControlInfo OnCreateConfigUI(PropertyCollection props)
        {
            ControlInfo configUI = CreateDefaultConfigUI(props);

            configUI.SetPropertyControlValue(PropertyNames.Fragments, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("FragmentEffect.ConfigDialog.Fragments.DisplayName"));
            // Fragments and Distance keep a linear slider scale.
            configUI.SetPropertyControlValue(PropertyNames.Fragments, ControlInfoPropertyNames.UseExponentialScale, false);

            configUI.SetPropertyControlValue(PropertyNames.Distance, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("FragmentEffect.ConfigDialog.Distance.DisplayName"));
            configUI.SetPropertyControlValue(PropertyNames.Distance, ControlInfoPropertyNames.UseExponentialScale, false);

            configUI.SetPropertyControlValue(PropertyNames.Rotation, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("FragmentEffect.ConfigDialog.Rotation.DisplayName"));
            // Rotation is edited with an angle chooser, while the other two keep their default
            // integer controls.
            configUI.SetPropertyControlType(PropertyNames.Rotation, PropertyControlType.AngleChooser);

            return configUI;
        }

        protected override void OnInvalidateDeviceResources()
        {
            DisposableUtil.Free(ref this.fragmentEffect);

            base.OnInvalidateDeviceResources();
        }

        protected override IDeviceImage OnCreateOutput(IDeviceContext deviceContext)
        {
            this.fragmentEffect = new PdnFragmentEffect(deviceContext)
            {
                Properties =
                {
                    Input = { Value = Environment.SourceImage },
                    AlphaMode = { Value = PdnFragmentAlphaMode.Straight },
                }
            };

            return this.fragmentEffect;
        }

        protected override InspectTokenAction OnInspectTokenChanges(PropertyBasedEffectConfigToken oldToken, PropertyBasedEffectConfigToken newToken)
        {
            // Any change, in any of the three settings, goes through OnUpdateOutput on the
            // existing effect.
            return InspectTokenAction.UpdateOutput;
        }

        protected override void OnUpdateOutput(IDeviceContext deviceContext)
        {
            int fragments     = Token.GetProperty<Int32Property >(PropertyNames.Fragments).Value;
            double rotation   = Token.GetProperty<DoubleProperty>(PropertyNames.Rotation).Value;
            int distance      = Token.GetProperty<Int32Property >(PropertyNames.Distance).Value;

            // Fragments and Distance are passed as ints. Rotation is narrowed to float and written
            // to the effect's Angle property, so a Rotation of 90.0 becomes an Angle of 90f.
            this.fragmentEffect!.Properties.Fragments.SetValue(fragments);
            this.fragmentEffect!.Properties.Angle    .SetValue((float)rotation);
            this.fragmentEffect!.Properties.Distance .SetValue(distance);

            base.OnUpdateOutput(deviceContext);
        }
    }
}
