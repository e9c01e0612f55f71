using System;

namespace PaintDotNet;

/// <summary>
/// Who made a plugin and where to get support for it; each part may be missing.
/// </summary>
public interface IPluginSupportInfo
{
    string? DisplayName { get; }

    string? Author { get; }

    string? Copyright { get; }

    Version? Version { get; }

    Uri? WebsiteUri { get; }
}
