/*
 * PNG row filter choices, from unspecified to adaptive selection.
 */
namespace PaintDotNet.Imaging;
public enum PngFilterOption : byte
{
    Unspecified,
    None,
    Sub,
    Up,
    Average,
    Paeth,
    Adaptive
}
