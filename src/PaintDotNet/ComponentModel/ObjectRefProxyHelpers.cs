namespace PaintDotNet.ComponentModel;

/// <summary>
/// Helpers for the object-reference proxies. The proxies that import it with <c>using static</c>
/// call none of its members yet.
/// </summary>
internal static class ObjectRefProxyHelpers
{
}
