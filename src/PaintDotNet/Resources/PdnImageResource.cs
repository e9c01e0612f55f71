/*
 * Hands out one shared ImageResource per pair of current theme suffix and image name, creating it
 * on first request under a lock on the static table, and loads the image by name through
 * PdnResources.
 */
using System.Drawing;

namespace PaintDotNet.Resources
{
    internal sealed class PdnImageResource
         : ImageResource
    {
        private readonly string themeSuffix;
        private readonly string name;

        private static readonly Dictionary<(string themeSuffix, string name), ImageResource> images = [];

        public static ImageResource Get(string name)
        {
            (string themeSuffix, string) key = (PdnResources.ThemeResourceSuffix, name);

            lock (images)
            {
                if (!images.TryGetValue(key, out ImageResource? imageResource))
                {
                    imageResource = new PdnImageResource(key.themeSuffix, key.Item2);
                    images.Add(key, imageResource);
                }

                return imageResource;
            }
        }

        private PdnImageResource(string themeSuffix, string name)
        {
            this.themeSuffix = themeSuffix;
            this.name = name;
        }

        protected override Image Load()
        {
            return PdnResources.GetImage(this.name);
        }
    }
}
