/*
 * Immutable holder for one named effect input, whose name must contain text.
 */
#nullable enable

using PaintDotNet.Diagnostics;

namespace PaintDotNet.Direct2D1
{
    public sealed class EffectInputDefinition
    {
        public string Name { get; private set; }

        public EffectInputDefinition(string name)
        {
            // Validate.IsNotNullOrWhiteSpace both checks the name and returns it, so a null, empty
            // or blank name fails here and no instance is created.
            Name = Validate.IsNotNullOrWhiteSpace(name, nameof(name));
        }
    }
}
