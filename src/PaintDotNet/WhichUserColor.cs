/*
 * Selects the primary or the secondary user color.
 */
namespace PaintDotNet;

internal enum WhichUserColor
{
    Primary,
    Secondary
}
