/*
 * Enumerates four ways of treating text and its prefix.
 */
namespace PaintDotNet.Typography
{
    public enum PrefixStyle
    {
        ShowTextAndPrefix,
        ShowTextAndHidePrefix,
        HideTextAndShowPrefix,
        ShowTextAndIgnorePrefix
    }
}
