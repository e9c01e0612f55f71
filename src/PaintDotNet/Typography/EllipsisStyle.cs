/*
 * Enumerates four ellipsis styles: none, character, word and path.
 */
namespace PaintDotNet.Typography
{
    public enum EllipsisStyle
    {
        None,
        Character,
        Word,
        Path
    }
}
