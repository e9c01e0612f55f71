using PaintDotNet.Rendering;
using PaintDotNet.Settings.Converters;

using SysPoint = System.Drawing.Point;

namespace PaintDotNet.Settings;

/// <summary>
/// A point setting that carries a rectangle of valid bounds, which is kept as given and passed on
/// to clones.
/// </summary>
internal sealed class Point2Int32Setting
    : Setting<Point2Int32>
{
    private readonly RectInt32 validBounds;

    /// <summary>
    /// Gets the range of valid <see cref="Point2Int32"/> values that can be stored with this setting.
    /// </summary>
    public RectInt32 ValidBounds => validBounds;

    public Point2Int32Setting(
        string path,
        SettingScope scope,
        Point2Int32 defaultValue,
        RectInt32 validBounds)
        : base(
            path,
            scope,
            defaultValue,
            ParsableValueSettingConverter<Point2Int32>.Instance)
    {
        this.validBounds = validBounds;
    }

    protected override Setting OnClone()
    {
        return new Point2Int32Setting(Path, Scope, DefaultValue, ValidBounds);
    }
}
