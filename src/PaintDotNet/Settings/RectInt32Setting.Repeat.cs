/*
 * A rectangle setting stored through the parsable-value converter. Its values must overlap a fixed
 * ValidBounds rectangle, and clones keep the same bounds.
 */
using PaintDotNet.Rendering;
using PaintDotNet.Settings.Converters;

using SysRect = System.Drawing.Rectangle;

namespace PaintDotNet.Settings;

internal sealed class RectInt32Setting
    : Setting<RectInt32>
{
    private readonly RectInt32 validBounds;

    /// <summary>
    /// Gets the range of valid <see cref="RectInt32"/> values that can be stored with this setting.
    /// </summary>
    public RectInt32 ValidBounds => validBounds;

    public RectInt32Setting(
        string path,
        SettingScope scope,
        RectInt32 defaultValue,
        RectInt32 validBounds)
        : base(
            path,
            scope,
            defaultValue,
            ParsableValueSettingConverter<RectInt32>.Instance)
    {
        this.validBounds = validBounds;
    }

    protected override Setting OnClone()
    {
        return new RectInt32Setting(Path, Scope, DefaultValue, ValidBounds);
    }

    protected override bool OnValidateValueT(RectInt32 potentialValue)
    {
        // Only overlap is required, not containment: a rectangle partly outside validBounds still
        // passes, and only one lying wholly outside fails.
        return potentialValue.IntersectsWith(validBounds);
    }
}
