/*
 * Applies a crystalize effect to the source image on the GPU through a single PdnCrystalizeEffect
 * node. The user sets a cell size, a quality level and a seed. OnCreateOutput wires the source
 * image into the node, and OnUpdateOutput pushes the current token values into it. Every token
 * change asks for the output to be recreated.
 */
using System;
using System.Collections.Generic;
using PaintDotNet.Direct2D1;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;
using PaintDotNet.Resources;

namespace PaintDotNet.Effects.Gpu
{
    internal sealed class CrystalizeGpuEffect
        : InternalPropertyBasedGpuImageEffect
    {
        /// <summary>
        /// This value is passed to the node's SeedInstance each time the output is built. It is
        /// separate from the user-controlled Seed property.
        /// </summary>
        private byte instanceSeed;

        protected override PropertyCollection OnCreatePropertyCollection()
        {
            // Size runs from 2 to 250 (default 8). Quality takes its default and minimum from
            // DefaultQualityLevelGpu, but its maximum is capped at 5: a MaxValue of 7 gives a
            // slider ending at 5, while a MaxValue of 3 stays at 3.
            List<Property> props =
            [
                new Int32Property(PropertyNames.Size, 8, 2, 250),
                new Int32Property(PropertyNames.Quality, DefaultQualityLevelGpu.Value, DefaultQualityLevelGpu.MinValue, Math.Min(5, DefaultQualityLevelGpu.MaxValue)),
                new Int32Property(PropertyNames.Seed, 0, 0, 255),
            ];

            return new PropertyCollection(props);
        }

        protected override ControlInfo OnCreateConfigUI(PropertyCollection props)
        {
            // This starts from the default generated UI and then overrides the labels and control
            // types for each property.
            ControlInfo configUI = CreateDefaultConfigUI(props);

            configUI.SetPropertyControlValue(PropertyNames.Size, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("CrystalizeEffect.ConfigUI.Size.DisplayName"));
            configUI.SetPropertyControlValue(PropertyNames.Size, ControlInfoPropertyNames.ShowUpDownControl, false);

            configUI.SetPropertyControlValue(PropertyNames.Quality, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("CrystalizeEffect.ConfigUI.Quality.DisplayName"));
            configUI.SetPropertyControlValue(PropertyNames.Quality, ControlInfoPropertyNames.ShowUpDownControl, false);

            // Seed is shown as a button with its own caption, and its display name is cleared so
            // that no separate label appears.
            configUI.SetPropertyControlType(PropertyNames.Seed, PropertyControlType.IncrementButton);
            configUI.SetPropertyControlValue(PropertyNames.Seed, ControlInfoPropertyNames.DisplayName, string.Empty);
            configUI.SetPropertyControlValue(PropertyNames.Seed, ControlInfoPropertyNames.ButtonText, PdnResources.GetString("CrystalizeEffect.ConfigUI.Seed.ButtonText"));

            return configUI;
        }

        private enum PropertyNames
        {
            Size,
            Quality,
            Seed,
        }

        /// <summary>
        /// This is the only node of the output graph. It is null until OnCreateOutput runs and is
        /// released when device resources are invalidated.
        /// </summary>
        private PdnCrystalizeEffect? crystalizeEffect;

        protected override void OnInvalidateDeviceResources()
        {
            DisposableUtil.Free(ref crystalizeEffect);
            base.OnInvalidateDeviceResources();
        }

        protected override IDeviceImage OnCreateOutput(IDeviceContext deviceContext)
        {
            crystalizeEffect = new PdnCrystalizeEffect(deviceContext);
            // The source image is the node's only input, so the crystal cells are sampled from the
            // existing pixels.
            crystalizeEffect.Properties.Input.Set(Environment.SourceImage);

            crystalizeEffect.Properties.SeedInstance.SetValue(instanceSeed);

            return crystalizeEffect;
        }

        protected override InspectTokenAction OnInspectTokenChanges(
            PropertyBasedEffectConfigToken? oldToken,
            PropertyBasedEffectConfigToken? newToken)
        {
            return InspectTokenAction.RecreateOutput;
        }

        protected override void OnUpdateOutput(IDeviceContext deviceContext)
        {
            // The integer Size is read into a float because CellSize takes a float; a Size of 8
            // becomes 8.0f.
            float size = Token.GetProperty<Int32Property>(PropertyNames.Size).Value;
            int seed = Token.GetProperty<Int32Property>(PropertyNames.Seed).Value;
            int quality = Token.GetProperty<Int32Property>(PropertyNames.Quality).Value;

            crystalizeEffect!.Properties.CellSize.SetValue(size);
            crystalizeEffect!.Properties.Seed.SetValue(seed);
            crystalizeEffect!.Properties.Quality.SetValue(quality);

            base.OnUpdateOutput(deviceContext);
        }
    }
}
