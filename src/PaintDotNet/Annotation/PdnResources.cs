namespace PaintDotNet.Annotation
{
    /// <summary>
    /// The annotation add-on's strings and resource streams (its tools' cursors among them): those
    /// of the program, <see cref="Resources.PdnResources"/>, reachable from the add-on's namespaces.
    /// A missing string gives null.
    /// </summary>
    internal static class PdnResources
    {
        public static string? GetString(string stringName)
        {
            return Resources.PdnResources.GetString(stringName);
        }

        public static Stream? GetResourceStream(string resourceName)
        {
            return Resources.PdnResources.GetResourceStream(resourceName);
        }
    }
}
