using System;

namespace PaintDotNet.Effects;

/// <summary>
/// The options of a classic effect: its flags and the schedule its rendering follows.
/// IsConfigurable follows the Configurable flag.
/// </summary>
public record EffectOptions
    : EffectOptionsBase
{
    private EffectFlags flags;
    private EffectRenderingSchedule renderingSchedule;

    public EffectOptions()
    {
    }

    public EffectFlags Flags
    {
        get => this.flags;
        set
        {
            VerifyNotFrozen();
            this.flags = value;
            this.IsConfigurable = value.HasFlag(EffectFlags.Configurable);
        }
    }

    /// <summary>
    /// The default is SmallHorizontalStrips.
    /// </summary>
    public EffectRenderingSchedule RenderingSchedule
    {
        get => this.renderingSchedule;
        set
        {
            VerifyNotFrozen();
            this.renderingSchedule = value;
        }
    }
}
