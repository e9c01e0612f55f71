/*
 * Two static readonly fields holding values of WinRT types: a display AdvancedColorKind value and
 * a default Point.
 */
namespace PaintDotNet
{
    internal static class AssemblyServices
    {
        public static readonly global::Windows.Graphics.Display.AdvancedColorKind Microsoft_Windows_SDK_NET_Anchor =
            global::Windows.Graphics.Display.AdvancedColorKind.StandardDynamicRange;

        public static readonly global::Windows.Foundation.Point WinRT_Runtime_Anchor = new();
    }
}
