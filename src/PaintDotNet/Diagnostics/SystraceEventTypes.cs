/*
 * Defines one-character codes that mark where a timed span begins and ends.
 */
namespace PaintDotNet.Diagnostics
{
    internal static class SystraceEventTypes
    {
        public const char DurationBegin = 'B';
        public const char DurationEnd = 'E';
    }
}
