using System;
using System.ComponentModel;
using System.Linq;
using PaintDotNet;
using Xunit;
using D2DMixMode = PaintDotNet.Direct2D1.Effects.MixMode;

namespace Editor.Tests;

/// <summary>
/// The mix modes the Clouds and Turbulence effects offer, and the Direct2D mix-effect modes they
/// are drawn with (MixModeUtil).
/// </summary>
public class MixModeTests
{
    [Fact]
    public void UserModesAreTheLayerBlendModesWithoutTheLegacyXor()
    {
        MixMode[] modes = MixModeUtil.GetUserMixModes().ToArray();

        Assert.Equal(Enum.GetValues<LayerBlendMode>().Length, modes.Length);
        Assert.Equal(MixMode.Normal, modes[0]);
        Assert.DoesNotContain(MixMode.XorLegacy, modes);
    }

    [Fact]
    public void ModesMapOntoTheMixEffect()
    {
        Assert.Equal(D2DMixMode.CompositeSourceOver, MixModeUtil.ToDirect2D(MixMode.Normal));
        Assert.Equal(D2DMixMode.Blend2Reflect, MixModeUtil.ToDirect2D(MixMode.Reflect));
        Assert.Equal(D2DMixMode.Blend2XorInt8, MixModeUtil.ToDirect2D(MixMode.XorLegacy));
        Assert.Throws<InvalidEnumArgumentException>(() => MixModeUtil.ToDirect2D((MixMode)99));
    }
}
