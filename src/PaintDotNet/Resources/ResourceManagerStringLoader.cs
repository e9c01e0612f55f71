/*
 * Gets localized strings from resource files in a directory through a file-based ResourceManager,
 * behind the StringLoader interface. The manager is created inside a trace event, lookups pass the
 * name and culture straight to it, and disposal releases its resources.
 */
using System.Globalization;
using System.Resources;
using PaintDotNet.Diagnostics;

namespace PaintDotNet.Resources;

internal sealed class ResourceManagerStringLoader : StringLoader
{
    private ResourceManager? resourceManager;

    public ResourceManagerStringLoader(string baseName, string resourceDir)
    {
        using (Systrace.BeginEvent("ResourceManager::CreateFileBasedResourceManager"))
        {
            this.resourceManager = ResourceManager.CreateFileBasedResourceManager(baseName, resourceDir, null);
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            resourceManager?.ReleaseAllResources();
        }

        // Cleared even when finalizing, so a later GetString returns null instead of using a
        // released manager.
        resourceManager = null;

        base.Dispose(disposing);
    }

    public override string? GetString(string name, CultureInfo culture)
    {
        return resourceManager?.GetString(name, culture);
    }
}
