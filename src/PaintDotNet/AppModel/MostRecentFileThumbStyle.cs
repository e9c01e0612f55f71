/*
 * Two styles for recent-file thumbnails: legacy and plain.
 */
namespace PaintDotNet.AppModel;

internal enum MostRecentFileThumbStyle
{
    Legacy,
    Plain,
}
