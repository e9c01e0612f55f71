using TerraFX.Interop.Windows;

namespace PaintDotNet.DirectWrite;

/// <summary>
/// The size of an inline object in a text layout. Fields follow the native
/// DWRITE_INLINE_OBJECT_METRICS in order and size (the BOOL as a 4-byte value).
/// </summary>
public readonly struct InlineObjectMetrics
{
    private readonly float width;
    private readonly float height;
    private readonly float baseline;
    private readonly BOOL supportsSideways;

    public float Width => this.width;

    public float Height => this.height;

    /// <summary>The distance from the top of the object to the baseline it sits on.</summary>
    public float Baseline => this.baseline;

    /// <summary>True when the object is drawn rotated along with sideways text.</summary>
    public bool SupportsSideways => this.supportsSideways;

    public InlineObjectMetrics(float width, float height, float baseline, bool supportsSideways)
    {
        this.width = width;
        this.height = height;
        this.baseline = baseline;
        this.supportsSideways = supportsSideways;
    }
}
