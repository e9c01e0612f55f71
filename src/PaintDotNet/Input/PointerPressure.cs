/*
 * Pressure constants for a range from 0 to 1, with 0.5 as the default value.
 */
namespace PaintDotNet.Input
{
    internal static class PointerPressure
    {
        public const float Max = 1;
        public const float Default = 0.5f;
        public const float Min = 0;
    }
}
