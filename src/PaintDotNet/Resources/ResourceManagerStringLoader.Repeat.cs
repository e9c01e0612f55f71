/*
 * Serves localized strings through a file-based ResourceManager built from a base name and
 * directory, looked up per culture.
 */
using PaintDotNet.Diagnostics;
using System.Globalization;
using System.Resources;

namespace PaintDotNet.Resources
{
    internal sealed class ResourceManagerStringLoader
        : StringLoader
    {
        private ResourceManager? resourceManager;

        public ResourceManagerStringLoader(string baseName, string resourceDir)
        {
            using var _ = Systrace.BeginEvent("ResourceManager::CreateFileBasedResourceManager");
            this.resourceManager = ResourceManager.CreateFileBasedResourceManager(baseName, resourceDir, null);
        }

        protected override void Dispose(bool disposing)
        {
            // Cached resource sets are released only on explicit disposal, but the field is nulled
            // either way, so later lookups return null.
            if (disposing)
            {
                this.resourceManager?.ReleaseAllResources();
            }

            this.resourceManager = null;
            base.Dispose(disposing);
        }

        public override string? GetString(string name, CultureInfo? culture)
        {
            // A null culture means the current UI culture.
            return this.resourceManager?.GetString(name, culture);
        }
    }
}
