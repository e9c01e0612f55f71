/*
 * Selects the line-breaking mode: either none or by word.
 */
namespace PaintDotNet.Typography
{
    public enum LineBreaking
    {
        None,

        Word,
    }
}
