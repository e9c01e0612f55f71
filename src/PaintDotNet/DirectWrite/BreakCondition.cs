namespace PaintDotNet.DirectWrite;

/// <summary>
/// Whether a line may break before or after an inline object; values equal the native DWRITE_BREAK_CONDITION.
/// </summary>
public enum BreakCondition
{
    Neutral = 0,
    CanBreak = 1,
    MayNotBreak = 2,
    MustBreak = 3,
}
