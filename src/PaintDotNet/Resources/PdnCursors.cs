/*
 * Exposes four cursor resources by name; each property read calls CursorResource.Get again instead
 * of caching here.
 */
namespace PaintDotNet.Resources;

internal static class PdnCursors
{
    public static CursorResource HandClosed => CursorResource.Get("Cursors.HandClosedCursor");
    public static CursorResource HandOpen => CursorResource.Get("Cursors.HandOpenCursor");
    public static CursorResource HandOpenInvalid => CursorResource.Get("Cursors.HandOpenInvalidCursor");
    public static CursorResource Compass => CursorResource.Get("Cursors.CompassCursor");
}
