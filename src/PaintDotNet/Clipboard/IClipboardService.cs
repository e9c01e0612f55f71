namespace PaintDotNet.Clipboard;

/// <summary>
/// The clipboard as a service that plugins and effects get from their service provider: each
/// transaction it opens is closed with the service at the latest.
/// </summary>
public interface IClipboardService
    : IClipboard
{
}
