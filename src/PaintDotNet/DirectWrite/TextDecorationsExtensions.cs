namespace PaintDotNet.DirectWrite;

internal static class TextDecorationsExtensions
{
    /// <summary>The decorations with the underline set when <paramref name="underline"/> is true, else cleared.</summary>
    public static TextDecorations WithUnderline(this TextDecorations decorations, bool underline)
    {
        return underline
            ? decorations | TextDecorations.Underline
            : decorations & ~TextDecorations.Underline;
    }

    /// <summary>The decorations with the strike-through set when <paramref name="strikethrough"/> is true, else cleared.</summary>
    public static TextDecorations WithStrikethrough(this TextDecorations decorations, bool strikethrough)
    {
        return strikethrough
            ? decorations | TextDecorations.Strikethrough
            : decorations & ~TextDecorations.Strikethrough;
    }
}
