/*
 * Holds the name under which a dialog's help-button click handler is looked up.
 */
namespace PaintDotNet.IndirectUI
{
    public static class DynamicMethodNames
    {
        public const string OnWindowHelpButtonClicked = "OnWindowHelpButtonClicked";
    }
}
