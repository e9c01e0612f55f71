namespace PaintDotNet.DirectWrite;

/// <summary>
/// The value of one axis of a variable font, such as weight ("wght") or width ("wdth"). Fields
/// follow the native DWRITE_FONT_AXIS_VALUE: the tag packed with its first character in the low
/// byte, then the value.
/// </summary>
public readonly struct FontAxisValue
{
    private readonly uint axisTag;
    private readonly float value;

    public uint AxisTag => this.axisTag;

    public float Value => this.value;

    public FontAxisValue(uint axisTag, float value)
    {
        this.axisTag = axisTag;
        this.value = value;
    }
}
